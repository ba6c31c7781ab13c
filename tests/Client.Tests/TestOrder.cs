using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;
using Xunit.Abstractions;
using Xunit.Sdk;

// The engine's stand-in, CoreBase and the language tables are static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
[assembly: TestCollectionOrderer("TestOrder", "Client.Tests")]
[assembly: TestCaseOrderer("TestOrder", "Client.Tests")]

/// <summary>
/// xunit's own order, or with TEST_ORDER=reverse its reverse, or with TEST_ORDER=a number an order
/// shuffled by that seed: every test must pass after any other.
/// </summary>
public class TestOrder : ITestCaseOrderer, ITestCollectionOrderer
{
	private static readonly string Order = Environment.GetEnvironmentVariable("TEST_ORDER");
	private readonly DefaultTestCaseOrderer _cases;
	private readonly DefaultTestCollectionOrderer _collections;

	public TestOrder(IMessageSink sink)
	{
		_cases = new DefaultTestCaseOrderer(sink);
		_collections = new DefaultTestCollectionOrderer();
	}

	public IEnumerable<TTestCase> OrderTestCases<TTestCase>(IEnumerable<TTestCase> testCases) where TTestCase : ITestCase
	{
		return Arrange(_cases.OrderTestCases(testCases));
	}

	public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> testCollections)
	{
		return Arrange(_collections.OrderTestCollections(testCollections));
	}

	private static IEnumerable<T> Arrange<T>(IEnumerable<T> items)
	{
		int seed;
		if (Order == "reverse")
			return items.Reverse().ToList();
		if (int.TryParse(Order, out seed))
		{
			var random = new Random(seed);
			return items.OrderBy(i => random.Next()).ToList();
		}
		return items;
	}
}
