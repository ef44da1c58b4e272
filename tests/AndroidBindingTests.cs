/*
 * Checks the AdColony Java binding without a device. The static constructor registers the
 * assembly's Java packages, so that a Java class name resolves to its managed type. The event test
 * reads the private weak listener field so it can call the Java-side callback directly and watch
 * how handlers are added and removed.
 */
using System;
using System.Reflection;
using AdColonyDelta;
using Java.Interop;
using Xunit;

public class AndroidBindingTests
{
	/// <summary>
	/// Runs once, before either test. __TypeRegistrations.RegisterPackages is found by reflection
	/// on the binding assembly, so the type lookup below has entries to resolve.
	/// </summary>
	static AndroidBindingTests()
	{
		typeof(AdColony).Assembly.GetType("Java.Interop.__TypeRegistrations")
			.GetMethod("RegisterPackages", BindingFlags.Public | BindingFlags.Static).Invoke(null, null);
	}

	[Fact]
	public void RegisteredJavaNameResolvesToItsManagedType()
	{
		Assert.Equal(typeof(AdColony), TypeManager.GetJavaToManagedType("com/jirbo/adcolony/AdColony"));
	}

	// Java calls the one listener that the event registered; it reaches every handler and is
	// unregistered when the last handler goes.
	[Fact]
	public void AdAvailabilityEventSharesOneListenerUntilTheLastHandlerIsRemoved()
	{
		var adColony = new AdColony();
		var weak = typeof(AdColony).GetField("weak_implementor_AddAdAvailabilityListener", BindingFlags.NonPublic | BindingFlags.Instance);
		int calls = 0;
		EventHandler<AdColonyAdAvailabilityEventArgs> first = (sender, e) => calls += sender == adColony ? 1 : 100;
		EventHandler<AdColonyAdAvailabilityEventArgs> second = (sender, e) => calls += 10;

		adColony.AdAvailability += first;
		// The field holds the listener only through a WeakReference. Keeping it in a local lets
		// the test call it the way Java would and keeps it reachable.
		var listener = (IAdColonyAdAvailabilityListener)((WeakReference)weak.GetValue(adColony)).Target;
		adColony.AdAvailability += second;
		listener.OnAdColonyAdAvailabilityChange(true, "zone");
		adColony.AdAvailability -= first;
		listener.OnAdColonyAdAvailabilityChange(false, "zone");

		// first adds 1 on the first call (right sender) and second adds 10 on each of the two
		// calls: 1 + 10 + 10 = 21. A wrong sender would have added 100.
		Assert.Equal(21, calls);
		Assert.NotNull(weak.GetValue(adColony));
		adColony.AdAvailability -= second;
		Assert.Null(weak.GetValue(adColony));
	}
}
