/*
 * Backs the registration window. The constructor wires three user commands and picks full screen
 * from the environment's test-mode flag. ActivateAsync and OnCommand copy registration parameters
 * into bindable properties, and each property setter raises a change notification so the view
 * refreshes. Each command handler logs the user action through the shared logger before acting.
 * The pending-registration panel starts visible and is hidden on the first activation, even when
 * the parameters are null.
 */
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Daldavex.Player.Application.DTOs.Logging;
using Daldavex.Player.Application.DTOs.Registration;
using Daldavex.Player.Application.Services;
using Daldavex.Player.Application.Services.Presentation;
using Daldavex.Player.Helpers;
using Daldavex.Player.Services;
using CommunityToolkit.Mvvm.Input;

namespace Daldavex.Player.ViewModel;

public class RegistrationWindowViewModel : BaseViewModel, INavigable<IRegistrationParameters>
{
	private readonly IDrawingService _drawingService;
	private readonly INavigationService _navigationService;
	private readonly IUserActionLogger _userActionLogger;

	private bool _fullScreenEnabled;

	private Visibility _pendingRegistrationVisibility;

	private ImageSource? _qrImageSource;

	private string? _simplifiedCode;

	private string? _applicationInformation = string.Empty;

	public RegistrationWindowViewModel(IDrawingService drawingService, INavigationService navigationService,
		IEnvironmentService environmentService, IUserActionLogger userActionLogger)
	{
		_drawingService = drawingService;
		_navigationService = navigationService;
		_userActionLogger = userActionLogger;

		ShowSettingsCommand = new AsyncRelayCommand<UserActionOrigin>(OnShowSettings);
		SwitchFullScreenCommand = new RelayCommand<UserActionOrigin>(SwitchFullScreen);
		ShowAboutInfoCommand = new AsyncRelayCommand<UserActionOrigin>(OnShowAboutInfo);

		// This stays Visible until ActivateAsync first runs, and nothing in this class sets it
		// back to Visible.
		PendingRegistrationVisibility = Visibility.Visible;

		TestModeEnabled = environmentService.TestModeEnabled;
		// Full screen starts off in test mode and on otherwise, so the two flags begin as
		// opposites; after this, only FullScreenEnabled changes, through SwitchFullScreen.
		FullScreenEnabled = !environmentService.TestModeEnabled;
	}

	public ICommand ShowSettingsCommand { get; }
	public ICommand SwitchFullScreenCommand { get; }
	public ICommand ShowAboutInfoCommand { get; }

	public ImageSource? QrImageSource
	{
		get => _qrImageSource;
		set
		{
			_qrImageSource = value;
			RaisePropertyChanged();
		}
	}

	public string? SimplifiedCode
	{
		get => _simplifiedCode;
		set
		{
			_simplifiedCode = value;
			RaisePropertyChanged();
		}
	}

	public Visibility PendingRegistrationVisibility
	{
		get => _pendingRegistrationVisibility;
		set
		{
			_pendingRegistrationVisibility = value;
			RaisePropertyChanged();
		}
	}

	public string? ApplicationInformation
	{
		get => _applicationInformation;
		set
		{
			_applicationInformation = value;
			RaisePropertyChanged();
		}
	}

	public bool FullScreenEnabled
	{
		get => _fullScreenEnabled;
		set
		{
			_fullScreenEnabled = value;
			RaisePropertyChanged();
		}
	}

	public bool TestModeEnabled { get; set; }

	public Task ActivateAsync(IRegistrationParameters parameters)
	{
		// The panel is hidden before the null check, so null parameters still remove it while the
		// earlier code, QR image and information stay as they were.
		PendingRegistrationVisibility = Visibility.Hidden;

		if (parameters == null)
			return Task.CompletedTask;

		ApplicationInformation = parameters.ApplicationInformation;
		SimplifiedCode = parameters.SimplifiedCode;
		// The result is cast with as, so a converter result that is not an ImageSource leaves
		// QrImageSource null instead of throwing.
		QrImageSource = _drawingService.BitmapToImageSource(parameters.RegistrationQr) as ImageSource;

		return Task.CompletedTask;
	}

	public async Task OnCommand(INavigationCommand command)
	{
		// Only an update-registration command whose parameters implement IRegistrationParameters
		// reaches ActivateAsync; any other command or parameter type is ignored.
		if (command is UpdateRegistrationInformationCommand)
			if (command.CommandParameters is IRegistrationParameters model)
				await ActivateAsync(model);
	}

	private Task OnShowSettings(UserActionOrigin origin)
	{
		_userActionLogger.LogCommand(UserActionCommand.Settings, origin);
		// The navigation task is returned rather than awaited, so the command's task finishes when
		// the settings-window call does.
		return _navigationService.ShowSettingsWindowAsync();
	}

	private void SwitchFullScreen(UserActionOrigin origin)
	{
		// The command is logged before the toggle, and the state is logged after it, so the
		// result records the new value.
		_userActionLogger.LogCommand(UserActionCommand.Fullscreen, origin);
		FullScreenEnabled = !FullScreenEnabled;
		_userActionLogger.Log("Fullscreen.Changed", window: UserActionWindow.RegistrationWindow,
			result: FullScreenEnabled ? "On" : "Off");
	}

	private Task OnShowAboutInfo(UserActionOrigin origin)
	{
		_userActionLogger.LogCommand(UserActionCommand.About, origin);
		return _navigationService.ShowAboutWindowAsync();
	}
}
