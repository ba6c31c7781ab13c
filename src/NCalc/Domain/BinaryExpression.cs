/*
 * An expression tree node that joins two sub-expressions under an operator type and lets a visitor
 * process it.
 */
using System;

namespace NCalc.Domain
{
    public class BinaryExpression : LogicalExpression
    {
        public LogicalExpression LeftExpression { get; set; }

        public LogicalExpression RightExpression { get; set; }

        public BinaryExpressionType Type { get; set; }

        public BinaryExpression(BinaryExpressionType type, LogicalExpression leftExpression, LogicalExpression rightExpression)
        {
            Type = type;
            LeftExpression = leftExpression;
            RightExpression = rightExpression;
        }

        /// <summary>
        /// Passing this selects the visitor overload for BinaryExpression.
        /// </summary>
        public override void Accept(LogicalExpressionVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
