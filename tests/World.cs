using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on an empty world, builds what its scene holds, steps frames and reads the log.
/// </summary>
public abstract class World : IDisposable
{
    readonly TextWriter console = Console.Out;
    readonly StringWriter log = new StringWriter();
    protected TakeSensor Take;
    protected UseSensor Use;

    protected World()
    {
        Engine.Clear();
        SceneManager.LoadScene("Level");
        Engine.Step(0);
        Console.SetOut(log);
    }

    public void Dispose()
    {
        Engine.Clear();
        Console.SetOut(console);
    }

    protected string Log { get { return log.ToString(); } }

    protected int Logged(string text)
    {
        return Log.Split(text).Length - 1;
    }

    protected static void Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / 0.02f); i++)
        {
            Engine.Step(0.02f);
        }
    }

    protected static GameObject Make(string name, float x, float y, float z, Transform parent = null)
    {
        var o = new GameObject(name);
        o.transform.SetParent(parent, false);
        o.transform.localPosition = new Vector3(x, y, z);
        return o;
    }

    protected static Collider AddCollider(GameObject o, float radius, bool trigger = false)
    {
        var collider = o.AddComponent<Collider>();
        collider.radius = radius;
        collider.isTrigger = trigger;
        return collider;
    }

    /// <summary>
    /// A camera at (0, 1, 0) looking along z with the TakeSensor, its Hand, and the UseSensor.
    /// </summary>
    protected void Sensor()
    {
        var eye = Make("Camera", 0, 1, 0);
        Take = eye.AddComponent<TakeSensor>();
        Take.Hand = Make("Hand", 0, 0, 0, eye.transform).transform;
        Use = eye.AddComponent<UseSensor>();
        Use.TakeSensor = Take;
    }

    /// <summary>
    /// A resting item with its body and collider, and the larger Takable trigger child.
    /// </summary>
    protected static GameObject Item(string name, float z, Transform parent = null)
    {
        var root = Make(name, 0, 1, z, parent);
        root.AddComponent<Rigidbody>().isKinematic = true;
        AddCollider(root, 0.2f);
        var trigger = Make("Trigger", 0, 0, 0, root.transform);
        trigger.layer = LayerMask.NameToLayer("Takable");
        AddCollider(trigger, 0.5f, true);
        trigger.AddComponent<Takable>().Root = root.transform;
        return root;
    }

    protected static GameObject Usable(string name, float z)
    {
        var o = Make(name, 0, 1, z);
        o.layer = LayerMask.NameToLayer("Usable");
        AddCollider(o, 0.5f);
        return o;
    }
}
