// Stand-in for the Windows Phone 7 platform's System.Windows.MessageBox: with no screen to show
// it on, the text goes to standard error.
using System;

namespace System.Windows
{
    public static class MessageBox
    {
        public static void Show(string messageBoxText)
        {
            Console.Error.WriteLine(messageBoxText);
        }
    }
}
