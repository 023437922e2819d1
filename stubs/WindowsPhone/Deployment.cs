// Stand-in for the Windows Phone 7 platform's System.Windows.Deployment, which can't be had off
// the phone: only the members that the WP7 library calls. BeginInvoke runs the action at once on
// the calling thread, since there is no UI thread here.
using System;

namespace System.Windows
{
    public class Deployment
    {
        public static Deployment Current { get; } = new Deployment();

        public Dispatcher Dispatcher { get; } = new Dispatcher();
    }

    public class Dispatcher
    {
        public void BeginInvoke(Action action)
        {
            action();
        }
    }
}
