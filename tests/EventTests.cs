/*
 * Checks the shared EventDispatcher.Instance and a listener built on it. The first test covers
 * several rules: dispatching a name with no handlers, adding one handler twice so that a dispatch
 * calls it twice, and removing it once so that one copy stays. It also checks that a dispatch
 * without arguments passes EventArgs.Empty. The second test checks that ChaseMusic answers
 * SpottedByNeighbor only after an engine step, and stops answering once its object is destroyed.
 */
using System;
using UnityEngine;
using Xunit;

public class EventTests : World
{
    [Fact]
    public void HandlersGetEventsByNameOncePerCopy()
    {
        int calls = 0;
        EventArgs got = null;
        Action<EventArgs> handler = args => { calls++; got = args; };
        var place = new PlaceEventArgs(new Vector3(1, 2, 3), 4);
        // Dispatching a name that has no handlers must not throw, and it runs before any add, so
        // calls stays 0.
        EventDispatcher.Instance.Dispatch("test_unknown", place);

        EventDispatcher.Instance.AddEventHandler("test_event", handler);
        EventDispatcher.Instance.AddEventHandler("test_event", handler);
        EventDispatcher.Instance.Dispatch("test_event", place);
        Assert.Equal(2, calls);
        Assert.Same(place, got);

        EventDispatcher.Instance.RemoveEventHandler("test_event", handler);
        EventDispatcher.Instance.Dispatch("test_event");
        Assert.Equal(3, calls);
        Assert.Same(EventArgs.Empty, got);

        // A second remove, with no copies left, must be harmless, so the count stays at 3.
        EventDispatcher.Instance.RemoveEventHandler("test_event", handler);
        EventDispatcher.Instance.Dispatch("test_event");
        Assert.Equal(3, calls);
    }

    [Fact]
    public void ListenersAddInStartAndRemoveInOnDestroy()
    {
        var music = Make("Chase", 0, 0, 0);
        var chase = music.AddComponent<ChaseMusic>();
        chase.Source = Make("Speaker", 0, 0, 0).AddComponent<AudioSource>();
        EventDispatcher.Instance.Dispatch(EventID.SpottedByNeighbor);
        Assert.False(chase.Source.isPlaying);
        Engine.Step(0.02f);
        EventDispatcher.Instance.Dispatch(EventID.SpottedByNeighbor);
        Assert.True(chase.Source.isPlaying);
        chase.Source.Stop();
        UnityEngine.Object.DestroyImmediate(music);
        EventDispatcher.Instance.Dispatch(EventID.SpottedByNeighbor);
        Assert.False(chase.Source.isPlaying);
    }
}
