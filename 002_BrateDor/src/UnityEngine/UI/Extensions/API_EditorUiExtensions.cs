/*
 * Declares gradient direction and mode, navigation mode, a box-selection interface, and the
 * channels a color picker edits.
 */
using UnityEngine;
using UnityEngine.UI.Extensions.ColorPicker;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

#region NormalMode
namespace UnityEngine.UI.Extensions
{
	public enum GradientDir
	{
		Vertical,
		Horizontal,
		DiagonalLeftToRight,
		DiagonalRightToLeft
	}
	public enum GradientMode
	{
		Global,
		Local
	}

    public enum NavigationMode { Auto, Manual }
    //Unity extensions UI boxs
	public interface IBoxSelectable
	{
		bool selected { get; set; }
		bool preSelected { get; set; }
		/// <summary>
		/// Implementers expose their Transform alongside both selection flags.
		/// </summary>
		Transform transform { get; }
	}

}
#endregion
#region NS_Colors
namespace UnityEngine.UI.Extensions.ColorPicker
{
	public enum ColorValues
	{
	    /// <summary>
	    /// R, G, B and A are RGBA channels; Hue, Saturation and Value are HSV components.
	    /// </summary>
	    R, 	// RGB
		G,  // RGB
		B,  // RGB
		A,  // Alpha
		Hue, // HSV
		Saturation,  // HSV
		Value // HSV
	}
}
#endregion
