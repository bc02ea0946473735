/*
 * Holds the pivot position, size and visibility shown by a resolution overlay, which starts
 * hidden. Each of the four numeric setters also raises a change for Summary, because Summary is
 * computed from the backing fields and has no setter of its own to notify the view.
 */
using System.Windows;
using Daldavex.Player.Helpers;
using Daldavex.Player.Services;

namespace Daldavex.Player.ViewModel;

public class ResolutionHelperViewModel : BaseViewModel
{
	private int _height;
	private int _pivotX;
	private int _pivotY;
	private Visibility _visibility;
	private int _width;

	public ResolutionHelperViewModel()
	{
		Visibility = Visibility.Hidden;
	}

	public int Height
	{
		get => _height;
		set
		{
			_height = value;
			RaisePropertyChanged();
			RaisePropertyChanged(nameof(Summary));
		}
	}

	public int Width
	{
		get => _width;
		set
		{
			_width = value;
			RaisePropertyChanged();
			RaisePropertyChanged(nameof(Summary));
		}
	}

	public int PivotX
	{
		get => _pivotX;
		set
		{
			_pivotX = value;
			RaisePropertyChanged();
			RaisePropertyChanged(nameof(Summary));
		}
	}

	public int PivotY
	{
		get => _pivotY;
		set
		{
			_pivotY = value;
			RaisePropertyChanged();
			RaisePropertyChanged(nameof(Summary));
		}
	}

	/// <summary>
	/// For example, PivotX 10, PivotY 20, Width 1920 and Height 1080 give "X=10,Y=20 | 1920x1080".
	/// </summary>
	public string Summary => $"X={_pivotX},Y={_pivotY} | {_width}x{_height}";

	public Visibility Visibility
	{
		get => _visibility;
		set
		{
			_visibility = value;
			RaisePropertyChanged();
		}
	}
}
