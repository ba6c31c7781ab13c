/*
 * Subclasses the global-namespace ReportPresentItem within Veltelix, passing both constructor
 * forms straight to the base class.
 */
namespace Veltelix
{
    using Data;
    using Braredex.Vikings.Server.API.Dictionary;
    using System.Runtime.CompilerServices;

    public class ReportPresentItem : global::ReportPresentItem
    {
        public ReportPresentItem(PresentData presentData, string prefabName = "Mail/Report/Block/ReportMonsterResourceItem") : base(presentData, prefabName)
        {
        }

        /// <summary>
        /// Casts count to long to match the base constructor's long parameter.
        /// </summary>
        public ReportPresentItem(ResourceType resourceType, int count) : base(resourceType, (long) count)
        {
        }
    }
}
