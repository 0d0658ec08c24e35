using System;
using System.Threading;
using System.Windows.Forms;

namespace WelvaLix.Tools.ServiceBusTester
{
    /// <summary>
    /// While alive, steps an image through the progress images that start at firstImage in its
    /// image list; Dispose shows finalImage.
    /// </summary>
    public abstract class Progress : IDisposable
    {
        const int ProgressImages = 8;
        readonly Control control;
        readonly Action<int> show;
        readonly int firstImage, finalImage;
        readonly System.Threading.Timer timer;
        volatile bool disposed;
        int step;

        protected Progress(Control control, Action<int> show, int firstImage, int finalImage)
        {
            this.control = control;
            this.show = show;
            this.firstImage = firstImage;
            this.finalImage = finalImage;
            timer = new System.Threading.Timer(Tick, null, 0, 150);
        }

        void Tick(object state)
        {
            int image = firstImage + Interlocked.Increment(ref step) % ProgressImages;
            try
            {
                // Checked again on the control's thread, so a late tick never covers finalImage.
                control.InvokeEx(() => { if (!disposed) show(image); });
            }
            catch (Exception)
            {
                // The window is gone; there is nothing left to animate.
            }
        }

        public void Dispose()
        {
            if (disposed) return;
            disposed = true;
            timer.Dispose();
            control.InvokeEx(() => show(finalImage));
        }
    }

    public class ProgressNode : Progress
    {
        public ProgressNode(Form form, TreeNode node, int firstImage, int finalImage)
            : base(form, image => { node.ImageIndex = image; node.SelectedImageIndex = image; }, firstImage, finalImage)
        {
        }
    }

    public class ProgressButton : Progress
    {
        public ProgressButton(Form form, Button button, int firstImage, int finalImage)
            : base(form, image => button.ImageIndex = image, firstImage, finalImage)
        {
        }
    }
}
