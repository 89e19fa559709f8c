/*
 * Collects a drawn signature and submits a pay period approval. The constructor chooses whether to
 * show a message from the ApprovalSignature preference and picks its language. InitialUpdate
 * parses the pay period and approval type from the extras. SubmitCommand runs Submit, which
 * refuses until the view sets HasSigningStarted, encodes the bitmap as base64 PNG and hands it to
 * ChangeApproval. ChangeApproval sends the approval, then dismisses this screen with the returned
 * approval flags in the extras, or sets HasBusyOperationFailed on failure.
 */
using System;
using System.IO;
using Fabric.Services;
using Fabric.Services.Data.Approval;
using Fabric.Services.Data.UserSession;
using ReactiveUI;

namespace Fabric.ViewModels
{
	public class ApprovalSignatureViewModel : BaseViewModel
	{
		private string    _waterMarkText;
		private string    _message;
		private bool      _hasMessage;
		private bool      _hasSigningStarted;
		private string    _submitButtonText;

		/// <summary>
		/// Its parameter is the bitmap drawn in the view.
		/// </summary>
		public RelayCommand<Splat.IBitmap> SubmitCommand { get; private set; }

		public string SignatureWaterMarkText
		{
			get => _waterMarkText;
			set => this.RaiseAndSetIfChanged(ref _waterMarkText, value, nameof(SignatureWaterMarkText));
		}

		public string Message
		{
			get => _message;
			set => this.RaiseAndSetIfChanged(ref _message, value, nameof(Message));
		}

		public bool HasMessage
		{
			get => _hasMessage;
			set => this.RaiseAndSetIfChanged(ref _hasMessage, value, nameof(HasMessage));
		}

		/// <summary>
		/// Only read here; Submit needs the view to set it true.
		/// </summary>
		public bool HasSigningStarted
		{
			get => _hasSigningStarted;
			set => this.RaiseAndSetIfChanged(ref _hasSigningStarted, value, nameof(HasSigningStarted));
		}

		public string SubmitButtonText
		{
			get => _submitButtonText;
			set => this.RaiseAndSetIfChanged(ref _submitButtonText, value, nameof(SubmitButtonText));
		}

		/// <summary>
		/// Both keep their default enum values if the extras lack the matching key.
		/// </summary>
		private ApprovalPayPeriod _selectedPayPeriod;
		private ApprovalType _approvalType;
		private readonly IAnalyticsService _analyticsService;
		private readonly IConnectivityService _connectivityService;
		private readonly IApprovalRemoteDataProvider _approvalRemoteDataProvider;
		private readonly IDeviceInfoService _deviceInfoService;
		private readonly IAppPrefsService _appPrefsService;

		public ApprovalSignatureViewModel(IAnalyticsService analyticsService,
		                                  ILocalizationService localizationService,
		                                  ISessionService sessionService,
		                                  IDeviceInfoService deviceInfoService,
		                                  IConnectivityService connectivityService,
		                                  IApprovalRemoteDataProvider approvalRemoteDataProvider,
			                              IAppPrefsService appPrefsService) : base(localizationService, sessionService)
		{
			_analyticsService         = analyticsService;
			_connectivityService      = connectivityService;
			_approvalRemoteDataProvider = approvalRemoteDataProvider;
			_deviceInfoService        = deviceInfoService;
			_appPrefsService          = appPrefsService;

			SubmitCommand = new RelayCommand<Splat.IBitmap>(Submit);

			Title       = L("Approvals");
			SubmitButtonText        = L("Submit").ToUpper();
			SignatureWaterMarkText  = L("Sign here").ToUpper();

			var type    = _appPrefsService.ApprovalSignature;
			// Any other value, null included, leaves HasMessage false and Message unset.
			HasMessage  = type == "message" || type == "both";

			if (HasMessage)
			{
				// ApprovalMessageEn is the fallback: language 1 takes ApprovalMessageEs and 2
				// takes ApprovalMessageFr, each only when not blank. Language 2 with a blank Fr
				// message keeps the En text.
				var message   = _appPrefsService.ApprovalMessageEn;
				var language  = _appPrefsService.EmployeeLanguage ;
				var messageEs = _appPrefsService.ApprovalMessageEs;
				var messageFr = _appPrefsService.ApprovalMessageFr;
				if (language == 1 && !string.IsNullOrWhiteSpace(messageEs))
				{
					message = messageEs;
				}
				else if (language == 2 && !string.IsNullOrWhiteSpace(messageFr))
				{
					message = messageFr;
				}

				Message = message;
			}
		}

		public override void InitialUpdate()
		{
			base.InitialUpdate();

			if (_extras.HasExtra("selectedPayPeriod"))
			{
				var period = _extras.GetString("selectedPayPeriod");
				// Enum.Parse throws for a string that is neither a member name nor a number.
				_selectedPayPeriod = (ApprovalPayPeriod)Enum.Parse(typeof(ApprovalPayPeriod), period);
			}

			if (_extras.HasExtra("approvalType"))
			{
				var approvalType = _extras.GetString("approvalType");
				_approvalType = (ApprovalType)Enum.Parse(typeof(ApprovalType), approvalType);
			}
		}

		public override void Bind()
		{
			base.Bind();

			_analyticsService.Show(AnalyticsService.Feature.ApprovalSignaturePage);
		}

		public override void Unbind()
		{
			base.Unbind();
		}

		public override void ScreenDismissed(Screen screen, string extras)
		{
			base.ScreenDismissed(screen, extras);
		}

		private void Submit(Splat.IBitmap bitmap)
		{
			if (!HasSigningStarted)
			{
				_navigationService.ShowSnackbar(L("Signature is required."));
				return;
			}

			_analyticsService.Tap(AnalyticsService.Feature.ApprovalSignaturePage, AnalyticsService.Property.ApprovalSignatureSubmitted);

			using (var stream = new MemoryStream())
			{
				// Wait blocks until the PNG is fully written, so ToArray sees every byte.
				bitmap.Save(Splat.CompressedBitmapFormat.Png, 1.0f, stream).Wait();
				var bytes     = stream.ToArray();
				var signature = Convert.ToBase64String(bytes);

				// ChangeApproval is async void, so Submit returns before the request completes.
				ChangeApproval(signature);
			}
		}

		private async void ChangeApproval(string signature)
		{
			IsBusyVisible  = true;

			var employeeId = _appPrefsService.EmployeeGuid;
			// Every platform other than iOS is reported as "Android".
			var application = _deviceInfoService.Platform == DevicePlatform.iOS ? "iPhone" : "Android";

			try
			{
				var result = await _approvalRemoteDataProvider.LegacyChangePayPeriodApproval(employeeId,
																				 _selectedPayPeriod,
																				 approve: true,
																				 application,
																				 signature,
																				 mimetype: "image/png",
					                                                             _approvalType);
				// The four result flags go back to the opening screen under these keys.
				var extras = new Extras();
				extras.Put("IsEmployeeApproved", result.IsEmployeeApproved);
				extras.Put("CanEmployeeChangeApproval", result.CanEmployeeChangeApproval);
				extras.Put("IsSupervisorApproved", result.IsSupervisorApproved);
				extras.Put("CanSupervisorChangeApproval", result.CanSupervisorChangeApproval);
				_navigationService.Dismiss(Id, Screen, extras);
			}
			catch (Exception ex)
			{
				// Other exception types show no snackbar but still set the failure flag.
				if (ex is ServiceException)
				{
					var msg = _connectivityService.HasConnectivity ? L("Unable to approve") : L("Internet not available.");
					_navigationService.ShowSnackbar(msg);
				}

				HasBusyOperationFailed = true;
			}

			// Cleared after both success and caught failure.
			IsBusyVisible = false;
		}
	}
}
