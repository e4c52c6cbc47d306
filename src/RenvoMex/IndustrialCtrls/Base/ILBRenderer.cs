using System;
using System.Drawing;


namespace RenvoMex.IndustrialCtrls.Base
{
    /// <summary>
    /// Interface of the renderers that draw the industrial controls
    /// </summary>
    public interface ILBRenderer
    {
        /// <summary>
        /// Gets or sets the associated control
        /// </summary>
        object Control { get; set; }

        /// <summary>
        /// Updates the renderer model, returns true when the control must be redrawn
        /// </summary>
        bool Update();

        /// <summary>
        /// Draws the associated control
        /// </summary>
        void Draw(Graphics Gr);
    }
}
