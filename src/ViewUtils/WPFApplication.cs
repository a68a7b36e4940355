/*
 * Lets pending work on the current thread's dispatcher run before returning, for example so the UI
 * can repaint during a long loop.
 */
using System.Windows;
using System.Windows.Threading;



namespace Evravel.ViewUtils
{
    public class WpfApplication : Application
    {

        public static void DoEvents()
        {
            DispatcherFrame frame = new DispatcherFrame();
            DispatcherOperation dispatcherOperation = Dispatcher.CurrentDispatcher.BeginInvoke(
                DispatcherPriority.Background, exitFrameCallback, frame);
            // PushFrame runs a nested loop that handles queued operations above Background
            // priority, then ExitFrame sets Continue to false and the loop ends.
            Dispatcher.PushFrame(frame);
            if (dispatcherOperation.Status != DispatcherOperationStatus.Completed)
            {
                dispatcherOperation.Abort();
            }
        }
        private static DispatcherOperationCallback exitFrameCallback = new DispatcherOperationCallback(ExitFrame);
        private static object ExitFrame(object state)
        {
            DispatcherFrame frame = state as DispatcherFrame;
            frame.Continue = false;
            return null;
        }
        
    }
}
