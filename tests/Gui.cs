using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

// Mono's forms share state that isn't safe across threads (libgdiplus's Pango, the file dialogs'
// table of mounts), so test classes that build forms run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Mono hands a form's worker events to the thread that made the first control, which may be
/// another test's: after Hold they wait on the test thread, and Pump runs them with the form's
/// message loop until done holds or the time is up.
/// </summary>
static class Gui
{
    static readonly PostedEvents Posted = new PostedEvents();

    public static void Hold()
    {
        SynchronizationContext.SetSynchronizationContext(Posted);
    }

    public static bool Pump(Func<bool> done, double seconds = 15)
    {
        DateTime end = DateTime.Now.AddSeconds(seconds);
        while (!done() && DateTime.Now < end)
        {
            Application.DoEvents();
            Posted.Run();
            Thread.Sleep(20);
        }
        return done();
    }

    /// <summary>
    /// A private field of the program's object, looked up through its base classes too.
    /// </summary>
    public static T Field<T>(object o, string name)
    {
        for (Type t = o.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
            if (f != null)
                return (T)f.GetValue(o);
        }
        throw new MissingFieldException(o.GetType().Name, name);
    }

    class PostedEvents : SynchronizationContext
    {
        readonly Queue<Action> posted = new Queue<Action>();

        public override void Post(SendOrPostCallback d, object state)
        {
            lock (posted) posted.Enqueue(() => d(state));
        }

        public void Run()
        {
            while (true)
            {
                Action next;
                lock (posted)
                {
                    if (posted.Count == 0) return;
                    next = posted.Dequeue();
                }
                next();
            }
        }
    }
}
