/*
 * Backs a camera add/edit form. ActivateAsync loads a CameraSettings into bindable properties; a
 * null camera means a new one. The user then edits the name, URL, timing and a crop rectangle, and
 * Save or Cancel hands the result to the navigation service. Preview sends a snapshot command
 * through the mediator, takes the returned image size as the source resolution and resets the crop
 * if it no longer fits. The crop, source size, container size and preview image are shared state,
 * and each setter raises notifications for the values derived from it: crop limits,
 * HasCropChanges, CanSave and the on-screen crop overlay.
 */
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;
using Daldavex.Player.Application.Commands.Cameras;
using Daldavex.Player.Application.DTOs.Settings;
using Daldavex.Player.Application.Services.Presentation;
using Daldavex.Player.Helpers;
using Daldavex.Player.Services;

using Mediator;

namespace Daldavex.Player.ViewModel
{
    public class CameraSettingsViewModel : BaseViewModel, INavigable<CameraSettings>
    {
        #region Fields
        private readonly INavigationService _navigationService;
        /// <summary>
        /// Id of the camera being edited, or null when adding a new one. It decides IsEditing and
        /// which notification OnSave sends.
        /// </summary>
        private Guid? _editingCameraId;
        /// <summary>
        /// Fallback source size, used when the loaded camera has no positive source width or
        /// height.
        /// </summary>
        private const int DefaultSourceResolutionWidth = 1920;
        private const int DefaultSourceResolutionHeight = 1080;
        #endregion

        #region Constructor
        public CameraSettingsViewModel(IMediator mediator, INavigationService navigationService) : base(mediator)
        {
            _navigationService = navigationService;
            PreviewCommand = new AsyncRelayCommand(OnPreview);
            SaveCommand = new RelayCommand(OnSave);
            CancelCommand = new RelayCommand(OnCancel);
            RestoreCommand = new RelayCommand(OnRestore);
        }
        #endregion

        #region INavigable
        /// <summary>
        /// With a null camera, every property takes its default: empty name and URL, delay 0,
        /// timeout 5, a 1920x1080 source and a crop covering that whole source.
        /// </summary>
        public Task ActivateAsync(CameraSettings camera)
        {
            _editingCameraId = camera?.Id;
            // IsEditing is computed from _editingCameraId and has no setter, so its change is
            // raised by hand here.
            RaisePropertyChanged("IsEditing");

            // Any source type other than "network_stream", including null, selects HTTP snapshot.
            // Only here are the two flags set as opposites; their setters do not update each
            // other.
            IsNetworkStreamSource = camera?.SourceType == "network_stream";
            IsHttpSnapshotSource = !IsNetworkStreamSource;
            CameraName = camera?.Name ?? string.Empty;
            CameraUrl = camera?.Url ?? string.Empty;
            CameraDelaySeconds = camera?.DelaySeconds ?? 0;
            CameraTimeoutSeconds = camera?.TimeoutSeconds ?? 5;
            // The source size must be assigned before the crop, because a non-positive crop width
            // or height falls back to the source size just set. Example: a camera with SourceWidth
            // 0 and CropWidth 0 ends up with 1920 for both.
            SourceResolutionWidth = (camera?.SourceWidth ?? 0) > 0 ? camera!.SourceWidth : DefaultSourceResolutionWidth;
            SourceResolutionHeight = (camera?.SourceHeight ?? 0) > 0 ? camera!.SourceHeight : DefaultSourceResolutionHeight;
            CameraCropX = camera?.CropX ?? 0;
            CameraCropY = camera?.CropY ?? 0;
            CameraCropWidth = (camera?.CropWidth ?? 0) > 0 ? camera!.CropWidth : SourceResolutionWidth;
            CameraCropHeight = (camera?.CropHeight ?? 0) > 0 ? camera!.CropHeight : SourceResolutionHeight;
            // Clearing the preview also hides the crop overlay, since the CropRect values return 0
            // while there is no preview.
            PreviewImageData = null;
            HasPreviewError = false;
            return Task.CompletedTask;
        }

        public Task OnCommand(INavigationCommand command) => Task.CompletedTask;
        #endregion
        #region Commands
        public ICommand RestoreCommand { get; }
        public ICommand PreviewCommand { get; }
        public ICommand SaveCommand { get; }
        public ICommand CancelCommand { get; }
        /// <summary>
        /// The overlay values are computed, so every input they read (crop, container size, source
        /// size, preview) calls this after it changes.
        /// </summary>
        private void RaiseCropRectChanged()
        {
            RaisePropertyChanged(nameof(CropRectX));
            RaisePropertyChanged(nameof(CropRectY));
            RaisePropertyChanged(nameof(CropRectWidth));
            RaisePropertyChanged(nameof(CropRectHeight));
        }
        /// <summary>
        /// Uniform scale that fits the whole source inside the container without distortion. It
        /// returns 0 for a non-positive source size instead of dividing by it. Example: a 960x720
        /// container and a 1920x1080 source give min(0.5, 0.667) = 0.5.
        /// </summary>
        private double ComputeScale()
        {
            if (SourceResolutionWidth <= 0 || SourceResolutionHeight <= 0) return 0;
            return Math.Min(_containerWidth / SourceResolutionWidth, _containerHeight / SourceResolutionHeight);
        }
        /// <summary>
        /// Centres the scaled image. In the same example the X offset is (960 - 960) / 2 = 0 and
        /// the Y offset is (720 - 540) / 2 = 90, so the image is letterboxed top and bottom.
        /// </summary>
        private double ComputeOffsetX() => (_containerWidth - SourceResolutionWidth * ComputeScale()) / 2.0;
        private double ComputeOffsetY() => (_containerHeight - SourceResolutionHeight * ComputeScale()) / 2.0;
        /// <summary>
        /// A new Guid is created only when adding; an edit keeps the id received in ActivateAsync.
        /// </summary>
        private void OnSave()
        {
            var camera = new CameraSettings
            {
                Id = _editingCameraId ?? Guid.NewGuid(),
                Name = CameraName,
                SourceType = SelectedSourceType,
                Url = CameraUrl,
                DelaySeconds = CameraDelaySeconds,
                TimeoutSeconds = CameraTimeoutSeconds,
                CropX = CameraCropX,
                CropY = CameraCropY,
                CropWidth = CameraCropWidth,
                CropHeight = CameraCropHeight,
                SourceWidth = SourceResolutionWidth,
                SourceHeight = SourceResolutionHeight
            };
            // The returned tasks are not awaited, so the command completes without waiting for the
            // navigation service.
            if (_editingCameraId.HasValue)
                _ = _navigationService.NotifyEditCameraAsync(camera);
            else
                _ = _navigationService.NotifyAddCameraAsync(camera);
        }
        /// <summary>
        /// Resets the crop to the full source frame at the origin, which makes HasCropChanges
        /// false.
        /// </summary>
        private void OnRestore()
        {
            CameraCropX = 0;
            CameraCropY = 0;
            CameraCropWidth = SourceResolutionWidth;
            CameraCropHeight = SourceResolutionHeight;
        }

        private void OnCancel() => _ = _navigationService.CancelCameraAsync();

        /// <summary>
        /// The capture request carries the current form values but no id, name or source size.
        /// </summary>
        private async Task OnPreview()
        {
            IsCapturing = true;
            HasPreviewError = false;

            var result = await Mediator.Send(new CaptureCameraSnapshotCommand(new CameraSettings
            {
                SourceType = SelectedSourceType,
                Url = CameraUrl,
                DelaySeconds = CameraDelaySeconds,
                TimeoutSeconds = CameraTimeoutSeconds,
                CropX = CameraCropX,
                CropY = CameraCropY,
                CropWidth = CameraCropWidth,
                CropHeight = CameraCropHeight
            }));

            // On failure the previous preview, source size and crop are left untouched; only the
            // error flag changes.
            if (!result.Success)
            {
                HasPreviewError = true;
                IsCapturing = false;
                return;
            }

            // The fit check compares the crop with the snapshot's size before the source size is
            // replaced. Example: crop X 100 with width 1900 on a 1920-wide result gives 2000 >
            // 1920, so the crop resets to the whole frame.
            var needResetCrop = CameraCropWidth <= 0 || CameraCropHeight <= 0
                                || CameraCropX + CameraCropWidth > result.Width
                                || CameraCropY + CameraCropHeight > result.Height;

            // Each source size setter recomputes the crop limits and the overlay.
            SourceResolutionWidth = result.Width;
            SourceResolutionHeight = result.Height;

            if (needResetCrop)
            {
                CameraCropX = 0;
                CameraCropY = 0;
                CameraCropWidth = result.Width;
                CameraCropHeight = result.Height;
            }

            // Setting the image turns HasPreview on, which makes the overlay non-zero.
            PreviewImageData = result.ImageData;
            IsCapturing = false;
        }
        #endregion

        #region Properties


        private bool _isHttpSnapshotSource = true;

        public bool IsHttpSnapshotSource
        {
            get => _isHttpSnapshotSource;
            set { _isHttpSnapshotSource = value; RaisePropertyChanged(); }
        }


        private bool _isNetworkStreamSource;

        public bool IsNetworkStreamSource
        {
            get => _isNetworkStreamSource;
            set
            {
                _isNetworkStreamSource = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Value written to CameraSettings.SourceType. It uses the same "network_stream" string
        /// that ActivateAsync tests for.
        /// </summary>
        private string SelectedSourceType =>
            IsNetworkStreamSource ? "network_stream" : "http_snapshot";

        private string _cameraName = string.Empty;

        public string CameraName
        {
            get => _cameraName;
            set
            {
                _cameraName = value;
                RaisePropertyChanged();
                // CanSave depends on the name, so it is re-raised on every edit.
                RaisePropertyChanged(nameof(CanSave));
            }
        }

        private string _cameraUrl = string.Empty;

        public string CameraUrl
        {
            get => _cameraUrl;
            set
            {
                _cameraUrl = value;
                RaisePropertyChanged();
                RaisePropertyChanged(nameof(HasUrl));
                RaisePropertyChanged(nameof(CanSave));
            }
        }

        public bool HasUrl => !string.IsNullOrEmpty(CameraUrl);

        public bool IsEditing => _editingCameraId.HasValue;

        private int _cameraDelaySeconds;

        public int CameraDelaySeconds
        {
            get => _cameraDelaySeconds;
            set { _cameraDelaySeconds = value; RaisePropertyChanged(); }
        }

        private int _cameraTimeoutSeconds;

        public int CameraTimeoutSeconds
        {
            get => _cameraTimeoutSeconds;
            set { _cameraTimeoutSeconds = value; RaisePropertyChanged(); }
        }

        private int _cameraCropX;

        public int CameraCropX
        {
            get => _cameraCropX;
            set
            {
                // The equality guard skips the notifications when a binding writes back the same
                // value. X limits MaxCropWidth, so that limit is re-raised.
                if (_cameraCropX == value) return;
                _cameraCropX = value;
                RaisePropertyChanged();
                RaisePropertyChanged(nameof(HasCropChanges));
                RaisePropertyChanged(nameof(MaxCropWidth));
                RaiseCropRectChanged();
            }
        }

        private int _cameraCropY;

        public int CameraCropY
        {
            get => _cameraCropY;
            set
            {
                if (_cameraCropY == value) return;
                _cameraCropY = value;
                RaisePropertyChanged();
                RaisePropertyChanged(nameof(HasCropChanges));
                RaisePropertyChanged(nameof(MaxCropHeight));
                RaiseCropRectChanged();
            }
        }

        private int _cameraCropWidth;

        public int CameraCropWidth
        {
            get => _cameraCropWidth;
            set
            {
                if (_cameraCropWidth == value) return;
                _cameraCropWidth = value;
                RaisePropertyChanged();
                RaisePropertyChanged(nameof(HasCropChanges));
                RaisePropertyChanged(nameof(MaxCropX));
                // CanSave needs a positive crop width, so it is re-raised here.
                RaisePropertyChanged(nameof(CanSave));
                RaiseCropRectChanged();
            }
        }

        private int _cameraCropHeight;

        public int CameraCropHeight
        {
            get => _cameraCropHeight;
            set
            {
                if (_cameraCropHeight == value) return;
                _cameraCropHeight = value;
                RaisePropertyChanged();
                RaisePropertyChanged(nameof(HasCropChanges));
                RaisePropertyChanged(nameof(MaxCropY));
                RaisePropertyChanged(nameof(CanSave));
                RaiseCropRectChanged();
            }
        }

        /// <summary>
        /// False when the crop is the full source frame at the origin, and also whenever the source
        /// width is not positive.
        /// </summary>
        public bool HasCropChanges =>
            SourceResolutionWidth > 0
            && (CameraCropX != 0 || CameraCropY != 0
                || CameraCropWidth != SourceResolutionWidth
                || CameraCropHeight != SourceResolutionHeight);

        /// <summary>
        /// Each position may go up to the source size minus the current extent, and each extent up
        /// to the source size minus the current position, clamped at 0. Example: source 1920 with
        /// crop width 1280 gives MaxCropX 640.
        /// </summary>
        public int MaxCropX => Math.Max(0, SourceResolutionWidth - CameraCropWidth);
        public int MaxCropY => Math.Max(0, SourceResolutionHeight - CameraCropHeight);
        public int MaxCropWidth => Math.Max(0, SourceResolutionWidth - CameraCropX);
        public int MaxCropHeight => Math.Max(0, SourceResolutionHeight - CameraCropY);

        /// <summary>
        /// Size of the area the preview occupies. The scale and the overlay values are derived from
        /// it.
        /// </summary>
        private double _containerWidth;

        public double ContainerWidth
        {
            get => _containerWidth;
            set { _containerWidth = value; RaisePropertyChanged(); RaiseCropRectChanged(); }
        }

        private double _containerHeight;

        public double ContainerHeight
        {
            get => _containerHeight;
            set { _containerHeight = value; RaisePropertyChanged(); RaiseCropRectChanged(); }
        }

        /// <summary>
        /// Overlay coordinates in container space are the offset plus the crop times the scale.
        /// Example with scale 0.5 and Y offset 90: a crop at (100, 200) maps to (50, 190).
        /// </summary>
        public double CropRectX => HasPreview
            ? ComputeOffsetX() + (CameraCropX * ComputeScale())
            : 0;

        public double CropRectY => HasPreview
            ? ComputeOffsetY() + (CameraCropY * ComputeScale())
            : 0;

        public double CropRectWidth => HasPreview
            ? CameraCropWidth * ComputeScale()
            : 0;

        public double CropRectHeight => HasPreview
            ? CameraCropHeight * ComputeScale()
            : 0;
        /// <summary>
        /// Delay and timeout are not checked; only the name, the URL and a positive crop size are
        /// required.
        /// </summary>
        public bool CanSave => !string.IsNullOrEmpty(CameraName)
                               && HasUrl
                               && CameraCropWidth > 0
                               && CameraCropHeight > 0;

        private byte[] _previewImageData;

        public byte[] PreviewImageData
        {
            get => _previewImageData;
            set
            {
                _previewImageData = value;
                RaisePropertyChanged();
                RaisePropertyChanged(nameof(HasPreview));
                RaiseCropRectChanged();
            }
        }
        /// <summary>
        /// A missing preview also forces every overlay value to 0.
        /// </summary>
        public bool HasPreview => PreviewImageData is not null;

        private bool _isCapturing;

        /// <summary>
        /// True from the start of a capture until its result is handled, whether it succeeded or
        /// failed.
        /// </summary>
        public bool IsCapturing
        {
            get => _isCapturing;
            private set { _isCapturing = value; RaisePropertyChanged(); }
        }

        private bool _hasPreviewError;

        public bool HasPreviewError
        {
            get => _hasPreviewError;
            private set { _hasPreviewError = value; RaisePropertyChanged(); }
        }

        private int _sourceResolutionWidth;

        /// <summary>
        /// The setter is private, so only ActivateAsync and OnPreview change the source size.
        /// </summary>
        public int SourceResolutionWidth
        {
            get => _sourceResolutionWidth;
            private set
            {
                _sourceResolutionWidth = value;
                RaisePropertyChanged();
                RaisePropertyChanged(nameof(MaxCropX));
                RaisePropertyChanged(nameof(MaxCropWidth));
                RaisePropertyChanged(nameof(HasCropChanges));
                RaiseCropRectChanged();
            }
        }

        private int _sourceResolutionHeight;

        public int SourceResolutionHeight
        {
            get => _sourceResolutionHeight;
            private set
            {
                _sourceResolutionHeight = value;
                RaisePropertyChanged();
                RaisePropertyChanged(nameof(MaxCropY));
                RaisePropertyChanged(nameof(MaxCropHeight));
                RaisePropertyChanged(nameof(HasCropChanges));
                RaiseCropRectChanged();
            }
        }
        #endregion
    }
}
