using System;
using System.Drawing;


namespace RenvoMex.IndustrialCtrls.Base
{
    /// <summary>
    /// Base renderer class from which all renderers must inherit. 
    /// </summary>
    public class LBRendererBase : ILBRenderer, IDisposable
    {
        protected object _control;

        public LBRendererBase()
        {

        }

        /// <summary>
        /// Call this to free renderer resources
        /// </summary>
        public void Dispose()
        {
            OnDispose();
        }

        /// <summary>
        /// Gets or sets the associated control
        /// </summary>
        public object Control
        {
            get { return this._control; }
            set { this._control = value; }
        }

        /// <summary>
        /// This is called whenever the renderer is asked to dispose itself. Override to add your own custom functionality
        /// </summary>
        public virtual void OnDispose()
        {
        }

        /// <summary>
        /// This is called whenever the renderer is to update it's model any changes
        /// can be made here. If there are changes then it should return true to
        /// notify callers to drawing should be done whereas false returns no changes were
        /// made by the update.
        /// </summary>
        public virtual bool Update()
        {
            return false;
        }

        /// <summary>
        /// Called whenever a render must be performed (usually as a result of the control invalidating and the system making a paint message).
        /// </summary>
        public virtual void Draw(Graphics Gr)
        {
            if (Gr == null)
            {
                throw new System.ArgumentNullException("Gr");
            }
            System.Windows.Forms.Control ctrl = this.Control as System.Windows.Forms.Control;
            if (ctrl == null)
            {
                throw new System.NullReferenceException("Associated control is not valid");

            }
            Rectangle rcBounds = ctrl.ClientRectangle;
            Gr.FillRectangle(Brushes.White, rcBounds);
            Gr.DrawRectangle(Pens.Black, rcBounds);
            Gr.DrawLine(Pens.Red, rcBounds.Left, rcBounds.Top, rcBounds.Right, rcBounds.Bottom);
            Gr.DrawLine(Pens.Red, rcBounds.Right, rcBounds.Top, rcBounds.Left, rcBounds.Bottom);
        }

    }
}
