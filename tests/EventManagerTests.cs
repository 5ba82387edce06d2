/*
 * Pins down EventManager's delivery rules through its public calls. A queued event reaches
 * listeners only at the next Update. Queuing reports false and keeps nothing when no listener is
 * registered. A delegate added twice is kept once, and TriggerEvent delivers at once. An event
 * queued from a handler waits for the following Update, and a listener removed before Update
 * misses what was queued.
 */
using System.Collections.Generic;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class EventManagerTests
{
    [Fact]
    public void QueuedEventReachesItsListenerOnTheNextUpdateOnly()
    {
        var mgr = new EventManager();
        var got = new List<int>();
        mgr.AddListener(EventEnums.CoinNumChange, e => got.Add(((ParamEvent<int>)e).GetParam()));

        // QueueEvent returns true because a listener already exists, yet got stays empty until
        // Update delivers.
        Assert.True(mgr.QueueEvent(new ParamEvent<int>(EventEnums.CoinNumChange, 7)));
        Assert.Empty(got);
        mgr.Update(0);
        Assert.Equal(new[] { 7 }, got);
    }

    [Fact]
    public void EventQueuedWithNoListenerIsDroppedEvenIfOneComesLater()
    {
        var mgr = new EventManager();
        int calls = 0;
        Assert.False(mgr.QueueSimpleEvent(EventEnums.ShowMainMenu));
        mgr.AddListener(EventEnums.ShowMainMenu, e => calls++);
        mgr.Update(0);
        Assert.Equal(0, calls);
    }

    [Fact]
    public void HandlerAddedTwiceRunsOnceAndTriggerRunsAtOnce()
    {
        var mgr = new EventManager();
        int calls = 0;
        System.Action<IEventData> handler = e => calls++;
        Assert.True(mgr.AddListener(EventEnums.GameOver, handler));
        // Adding the same delegate instance again returns false, so the trigger below counts one
        // call, not two.
        Assert.False(mgr.AddListener(EventEnums.GameOver, handler));

        Assert.True(mgr.TriggerEvent(new SimpleEventData(EventEnums.GameOver, 0)));
        Assert.Equal(1, calls);
    }

    [Fact]
    public void EventQueuedByAHandlerWaitsForTheFollowingUpdate()
    {
        var mgr = new EventManager();
        var order = new List<string>();
        // This queue call runs inside Update, so its event is not delivered until the second
        // Update.
        mgr.AddListener(EventEnums.StartGame, e => { order.Add("start"); mgr.QueueSimpleEvent(EventEnums.HideMainMenu); });
        mgr.AddListener(EventEnums.HideMainMenu, e => order.Add("hide"));
        mgr.QueueSimpleEvent(EventEnums.StartGame);

        mgr.Update(0);
        Assert.Equal(new[] { "start" }, order);
        mgr.Update(0);
        Assert.Equal(new[] { "start", "hide" }, order);
    }

    [Fact]
    public void RemovedListenerNoLongerReceivesQueuedEvent()
    {
        var mgr = new EventManager();
        int calls = 0;
        System.Action<IEventData> handler = e => calls++;
        mgr.AddListener(EventEnums.ShowTip, handler);
        mgr.QueueSimpleEvent(EventEnums.ShowTip);
        mgr.RemoveListener(EventEnums.ShowTip, handler);
        mgr.Update(0);
        Assert.Equal(0, calls);
    }
}
