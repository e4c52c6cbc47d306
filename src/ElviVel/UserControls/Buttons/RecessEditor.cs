/*
 * Supplies a property-grid editor for an int recess value: it shows a RecessEditorControl in a
 * drop-down, seeds it with the current value, and returns whatever value the control holds once
 * the drop-down closes.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms.Design;

namespace ElviVel.UserControls.Buttons
{
	/// <summary>
	/// This class implements a Recess Editor that can be added to an Form property
	/// </summary>
	public class RecessEditor : UITypeEditor
	{
		/// <summary>
		/// This method is called when the UITypeEditor needs to know which
		/// editing style to use for the property value
		/// </summary>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// Without a context the base style is used, and EditValue also falls back to the base
			// in that case.
			if (context != null) 
				return UITypeEditorEditStyle.DropDown;
	
			return base.GetEditStyle(context);
		}

		/// <summary>
		/// This method is called when the UITypeEditor needs to Edit the property value
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			if (context != null && provider != null) 
			{
				IWindowsFormsEditorService editorService = (IWindowsFormsEditorService)provider. GetService(typeof(IWindowsFormsEditorService)); 
				if (editorService != null) 
				{ 
					RecessEditorControl Editor = new RecessEditorControl(editorService);
					// value must be a boxed int, so a null or any other type throws at this cast.
					Editor.Recess = (int)value;
					// DropDownControl returns only after the drop-down closes, so Recess is read
					// afterwards to get the chosen value.
					editorService.DropDownControl(Editor);
					return Editor.Recess;
				} 
			} 
			return base.EditValue (context, provider, value);
		}
	}
}
