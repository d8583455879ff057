/*
 * A Prism view model for the last step before a certificate is saved: it shows the certificate's
 * details, decides whether the user must pay, offers a single service or a package to buy, applies
 * coupons and takes payment through PayPal or a Stripe hand-off. OnNavigatingTo stores the
 * incoming CertificatesDto and calls BindData. BindData asks ServiceBase.ValidatePackage about
 * remaining credits and, when none are left, loads services and subscriptions to fill the payment
 * options. RadioClicked, selectedService and ValidateCouponCode each build a fresh paymentDto and
 * recompute SubTotal, Savings, Total, FinalPrice and CommonModel.Amount. A successful payment sets
 * IsPaymentDone; together with the ticked checkbox this lets Submit save the payment and then call
 * verifyCertificateName, which saves or moves the document and navigates by App.SelectedFromPage.
 * Paypal, Stripe and BackfromStrip write to paymentDto, so an option must be chosen before they
 * run.
 */
using Cytanix.Helepers;
using Cytanix.Models;
using PayPal.Forms;
using PayPal.Forms.Abstractions;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;
using Prism.Navigation;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace Cytanix.ViewModels
{
    /// <summary>
    /// Implements INavigationAware so Prism hands the navigation parameters carrying the
    /// certificate to OnNavigatingTo.
    /// </summary>
    public class ReviewAndFinishPageViewModel : BaseViewModel, INavigationAware
    {
        public string _CertificateName;
        public string _certificateIssuer;
        public string _IssueDate;
        public ObservableCollection<SubscriptionDto> subscriptionDtos;
        public ObservableCollection<SubscriptionDto> filteredSubscription;
        public double _ListViewHeightRequest;
        public string _SelectedSubscription;
        /// <summary>
        /// Set by BindData when the package query shows no credit counts at all or used credits at
        /// or above the total; it switches the page to the payment layout and is read by validate.
        /// </summary>
        private bool IsserviceExpired = false;
        private bool isfilesizeExceed = false;
        public bool _IsPaymentMethodsVisible = false;
        /// <summary>
        /// Gates Submit and verifyCertificateName. BindData sets it when no purchase is needed,
        /// PayPal success and BackfromStrip set it after paying, and RemoveCoupon clears it.
        /// </summary>
        public bool IsPaymentDone = false;
        /// <summary>
        /// Null until RadioClicked, selectedService or ValidateCouponCode builds it; Submit sends
        /// it to SavePayment only when it is non-null.
        /// </summary>
        private PaymentDto paymentDto;
        public bool _WalletLayout;
        public bool _FilesLayoutVisible;
        /// <summary>
        /// Mirrors the checkbox image; submit is enabled only when this and IsPaymentDone are both
        /// true.
        /// </summary>
        public bool IsCheckboxChecked;
        public bool _IsWebViewVisibile;
        public string _Weburl;
        public string _selectedPackageName;
        public string _AvailableCredits;
        public bool _PaymentView;
        public bool _PaymnetSuccessView;
        public bool _showpackagename;
        public string _SelectedServiceName;
        public bool _IsSubmitButtonEnabled = false;
        public string _CouponCode;
        public bool _PackageDetailsVisible;
        public string _CouponCodePackgeName;
        public string _CouponCodeCreditsInfo;
        public bool _isRemoveCouponCodeVisible;
        public ICommand BackClicked { get; set; }
        public ICommand CancelClicked { get; set; }
        /// <summary>
        /// The arrow image also stores each section's expanded state: the toggle handlers read it
        /// back through ToString, and DownArrow means expanded.
        /// </summary>
        public ImageSource _AddInfoArrow = "DownArrow.png";
        public ImageSource _PayInfoArrow = "DownArrow.png";
        public ImageSource _TermsArrow = "DownArrow.png";
        /// <summary>
        /// The checkbox image is likewise the checkbox state read by checkboxclicked.
        /// </summary>
        public ImageSource _CheckBoxImage = "check_box_empty.png";
        public bool _AdditionalInformationSubVisible = true;
        public bool _IsPaymentInfoSubVisible = true;
        public bool _IsTermsandConditionSubVisible = true;
        /// <summary>
        /// Each bindable property raises change notification through SetProperty under its own name
        /// so the bound view refreshes.
        /// </summary>
        public ImageSource AddInfoArrow
        {
            get
            {
                return this._AddInfoArrow;
            }
            set
            {
                this.SetProperty(ref this._AddInfoArrow, value, "AddInfoArrow");
            }
        }
        public ImageSource PayInfoArrow
        {
            get
            {
                return this._PayInfoArrow;
            }
            set
            {
                this.SetProperty(ref this._PayInfoArrow, value, "PayInfoArrow");
            }
        }
        public ImageSource TermsArrow
        {
            get
            {
                return this._TermsArrow;
            }
            set
            {
                this.SetProperty(ref this._TermsArrow, value, "TermsArrow");
            }
        }
        public ImageSource CheckBoxImage
        {
            get
            {
                return this._CheckBoxImage;
            }
            set
            {
                this.SetProperty(ref this._CheckBoxImage, value, "CheckBoxImage");
            }
        }
        public bool AdditionalInformationSubVisible
        {
            get
            {
                return this._AdditionalInformationSubVisible;
            }
            set
            {
                this.SetProperty(ref this._AdditionalInformationSubVisible, value, "AdditionalInformationSubVisible");
            }
        }
        public bool IsPaymentInfoSubVisible
        {
            get
            {
                return this._IsPaymentInfoSubVisible;
            }
            set
            {
                this.SetProperty(ref this._IsPaymentInfoSubVisible, value, "IsPaymentInfoSubVisible");
            }
        }
        public bool IsTermsandConditionSubVisible
        {
            get
            {
                return this._IsTermsandConditionSubVisible;
            }
            set
            {
                this.SetProperty(ref this._IsTermsandConditionSubVisible, value, "IsTermsandConditionSubVisible");
            }
        }

        public ICommand AddInformationTapped { get; set; }
        public ICommand PaymentInfoTapped { get; set; }
        public ICommand TermsandConditionTapped { get; set; }
        public ICommand CheckboxTapped { get; set; }
        public string CertificateName
        {
            get
            {
                return this._CertificateName;
            }
            set
            {
                this.SetProperty(ref this._CertificateName, value, "CertificateName");
            }
        }
        public string certificateIssuer
        {
            get
            {
                return this._certificateIssuer;
            }
            set
            {
                this.SetProperty(ref this._certificateIssuer, value, "certificateIssuer");
            }
        }
        public string IssueDate
        {
            get
            {
                return this._IssueDate;
            }
            set
            {
                this.SetProperty(ref this._IssueDate, value, "IssueDate");
            }
        }
        public ICommand EditClicked { get; set; }
        /// <summary>
        /// Replaced by the CertificateDto navigation parameter in OnNavigatingTo; this empty
        /// instance remains only when that parameter is absent.
        /// </summary>
        private CertificatesDto certificateDto = new CertificatesDto();

        /// <summary>
        /// The full subscription list returned by the server; RadioClicked walks this list, not the
        /// filtered one, to set each item's radio image.
        /// </summary>
        public ObservableCollection<SubscriptionDto> lstSubscriptions
        {
            get
            {
                return this.subscriptionDtos;
            }

            set
            {
                this.SetProperty(ref this.subscriptionDtos, value, "lstSubscriptions");
            }
        }
        /// <summary>
        /// The packages actually offered: the subscriptions whose servicenames contain the
        /// certificate's authentication name. ValidateCouponCode searches this list.
        /// </summary>
        public ObservableCollection<SubscriptionDto> FiliteredSubscription
        {
            get
            {
                return this.filteredSubscription;
            }

            set
            {
                this.SetProperty(ref this.filteredSubscription, value, "FiliteredSubscription");
            }
        }
        /// <summary>
        /// Set by BindData to 50 per listed package, for example 4 packages give 200.
        /// </summary>
        public double ListViewHeightRequest
        {
            get
            {
                return this._ListViewHeightRequest;
            }
            set
            {
                SetProperty(ref this._ListViewHeightRequest, value, "ListViewHeightRequest");
            }
        }
        public ICommand RadioButtonTapped { get; set; }

        public string SelectedSubscription
        {
            get
            {
                return this._SelectedSubscription;
            }

            set
            {
                this.SetProperty(ref this._SelectedSubscription, value, "SelectedSubscription");
            }
        }
        public bool IsPaymentMethodsVisible
        {
            get
            {
                return this._IsPaymentMethodsVisible;
            }

            set
            {
                this.SetProperty(ref this._IsPaymentMethodsVisible, value, "IsPaymentMethodsVisible");
            }
        }
        public ICommand SubmitButtonClicked { get; set; }
        public ICommand PaypalClicked { get; set; }
        public ICommand StripeClicked { get; set; }
        public bool WalletLayout
        {
            get
            {
                return this._WalletLayout;
            }
            set
            {
                this.SetProperty(ref this._WalletLayout, value, "WalletLayout");
            }
        }
        public bool FilesLayoutVisible
        {
            get
            {
                return this._FilesLayoutVisible;
            }
            set
            {
                this.SetProperty(ref this._FilesLayoutVisible, value, "FilesLayoutVisible");
            }
        }

        public bool IsWebViewVisibile
        {
            get
            {
                return this._IsWebViewVisibile;
            }
            set
            {
                this.SetProperty(ref this._IsWebViewVisibile, value, "IsWebViewVisibile");
            }
        }
        public ICommand PopUpCloseClicked { get; set; }
        public string Weburl
        {
            get
            {
                return this._Weburl;
            }
            set
            {
                this.SetProperty(ref this._Weburl, value, "Weburl");
            }
        }
        public string selectedPackageName
        {
            get
            {
                return this._selectedPackageName;
            }
            set
            {
                this.SetProperty(ref this._selectedPackageName, value, "selectedPackageName");
            }
        }
        public string AvailableCredits
        {
            get
            {
                return this._AvailableCredits;
            }
            set
            {
                this.SetProperty(ref this._AvailableCredits, value, "AvailableCredits");
            }
        }
        public bool PaymentView
        {
            get
            {
                return this._PaymentView;
            }
            set
            {
                this.SetProperty(ref this._PaymentView, value, "PaymentView");
            }
        }
        public bool PaymnetSuccessView
        {
            get
            {
                return this._PaymnetSuccessView;
            }
            set
            {
                this.SetProperty(ref this._PaymnetSuccessView, value, "PaymnetSuccessView");
            }
        }
        public bool showpackagename
        {
            get
            {
                return this._showpackagename;
            }
            set
            {
                this.SetProperty(ref this._showpackagename, value, "showpackagename");
            }
        }
        public ICommand selectedServiceButtonClicked { get; set; }
        /// <summary>
        /// Radio image for the single-service option; it is separate from the per-package Radio
        /// images, and each kind of selection switches the other off.
        /// </summary>
        public ImageSource _selectedServiceImage = "RadioOff.png";
        public ImageSource selectedServiceImage
        {
            get
            {
                return this._selectedServiceImage;
            }
            set
            {
                this.SetProperty(ref this._selectedServiceImage, value, "selectedServiceImage");
            }
        }
        /// <summary>
        /// The service whose servicename equals the certificate's authentication name, picked in
        /// BindData and priced by selectedService.
        /// </summary>
        ServiceDto servicedto = new ServiceDto();
        public string SelectedServiceName
        {
            get
            {
                return this._SelectedServiceName;
            }
            set
            {
                this.SetProperty(ref this._SelectedServiceName, value, "SelectedServiceName");
            }
        }
        public bool IsSubmitButtonEnabled
        {
            get
            {
                return this._IsSubmitButtonEnabled;
            }
            set
            {
                this.SetProperty(ref this._IsSubmitButtonEnabled, value, "IsSubmitButtonEnabled");
            }
        }

        public string CouponCode
        {
            get
            {
                return this._CouponCode;
            }
            set
            {
                this.SetProperty(ref this._CouponCode, value, "CouponCode");
            }
        }
        public ICommand SubmitCouponCode { get; set; }
        public string SubTotalLabel
        {
            get
            {
                return this._SubTotalLabel;
            }
            set
            {
                this.SetProperty(ref this._SubTotalLabel, value, "SubTotalLabel");
            }
        }
        public string SavingsLabel
        {
            get
            {
                return this._SavingsLabel;
            }
            set
            {
                this.SetProperty(ref this._SavingsLabel, value, "SavingsLabel");
            }
        }
        public string TotalLabel
        {
            get
            {
                return this._TotalLabel;
            }
            set
            {
                this.SetProperty(ref this._TotalLabel, value, "TotalLabel");
            }
        }
        /// <summary>
        /// SubTotal is the chosen option's price and Total is SubTotal minus Savings. Savings is
        /// kept across option changes until RemoveCoupon zeroes it; for example SubTotal 20 and
        /// Savings 5 give Total 15 and the label "$15.00".
        /// </summary>
        public double SubTotal { get; set; }
        public double Savings { get; set; }
        public double Total { get; set; }
        /// <summary>
        /// Starting texts for the order summary; RemoveCoupon restores the same values.
        /// </summary>
        public string _SubTotalLabel = "$0.00";
        public string _SavingsLabel = "-$0.00";
        public string _TotalLabel = "$0.00";
        public bool PackageDetailsVisible
        {
            get
            {
                return this._PackageDetailsVisible;
            }
            set
            {
                this.SetProperty(ref this._PackageDetailsVisible, value, "PackageDetailsVisible");
            }
        }
        public string CouponCodePackgeName
        {
            get
            {
                return this._CouponCodePackgeName;
            }
            set
            {
                this.SetProperty(ref this._CouponCodePackgeName, value, "CouponCodePackgeName");
            }
        }
        public string CouponCodeCreditsInfo
        {
            get
            {
                return this._CouponCodeCreditsInfo;
            }
            set
            {
                this.SetProperty(ref this._CouponCodeCreditsInfo, value, "CouponCodeCreditsInfo");
            }
        }
        public bool isRemoveCouponCodeVisible
        {
            get
            {
                return this._isRemoveCouponCodeVisible;
            }
            set
            {
                this.SetProperty(ref this._isRemoveCouponCodeVisible, value, "isRemoveCouponCodeVisible");
            }
        }
        public ICommand RemoveCouponCode { get; set; }
        public bool IsCouponCodeVisible
        {
            get
            {
                return this._IsCouponCodeVisible;
            }
            set
            {
                this.SetProperty(ref this._IsCouponCodeVisible, value, "IsCouponCodeVisible");
            }
        }
        public bool _IsCouponCodeVisible = true;
        public bool OrderSummaryVisible
        {
            get
            {
                return this._OrderSummaryVisible;
            }
            set
            {
                this.SetProperty(ref this._OrderSummaryVisible, value, "OrderSummaryVisible");
            }
        }
        public bool _OrderSummaryVisible = true;
        /// <summary>
        /// Coupon code of the clicked package; ValidateCouponCode looks up a package only when this
        /// is non-empty and not "0".
        /// </summary>
        public string SelectedServiceCouponCode { get; set; }
        /// <summary>
        /// packageId of the last clicked package. 0 means none is chosen, and selectedService
        /// leaves it unchanged.
        /// </summary>
        public int selectedServiceId { get; set; }
        /// <summary>
        /// The amount charged. CommonModel.Amount is always set to FinalPrice * 100, so 12.5
        /// becomes 1250.
        /// </summary>
        public double FinalPrice { get; set; }
        /// <summary>
        /// Wires every view command to its handler; RadioButtonTapped receives the tapped
        /// SubscriptionDto as its parameter.
        /// </summary>
        public ReviewAndFinishPageViewModel(INavigationService navigationService)
        {
            this._navigationService = navigationService;
            this.BackClicked = new Xamarin.Forms.Command(Back);
            this.CancelClicked = new Xamarin.Forms.Command(Cancel);
            this.AddInformationTapped = new Xamarin.Forms.Command(AddInformationClicked);
            this.PaymentInfoTapped = new Xamarin.Forms.Command(PaymentClicked);
            this.TermsandConditionTapped = new Xamarin.Forms.Command(TermsandConditionClicked);
            this.CheckboxTapped = new Xamarin.Forms.Command(checkboxclicked);
            this.EditClicked = new Xamarin.Forms.Command(Edit);
            this.RadioButtonTapped = new Xamarin.Forms.Command<SubscriptionDto>(RadioClicked);
            this.SubmitButtonClicked = new Xamarin.Forms.Command(Submit);
            this.PaypalClicked = new Xamarin.Forms.Command(Paypal);
            this.StripeClicked = new Xamarin.Forms.Command(Stripe);
            this.PopUpCloseClicked = new Xamarin.Forms.Command(popupclose);
            this.selectedServiceButtonClicked = new Xamarin.Forms.Command(selectedService);
            this.SubmitCouponCode = new Xamarin.Forms.Command(ValidateCouponCode);
            this.RemoveCouponCode = new Xamarin.Forms.Command(RemoveCoupon);
        }
        /// <summary>
        /// async void, so the caller is not awaited. The code up to the first pending await runs
        /// before the caller continues: the branches that need no payment set their flags at once,
        /// while the expired branch yields at GetServices.
        /// </summary>
        public async void BindData()
        {
            try
            {
                IsLoading = true;
                if (certificateDto.type == (int)Helepers.Enums.CertificateType.SelfVerified)
                {
                    // Converts the stored authenticationtype number into its enum member name.
                    // That name is sent to ValidatePackage and matched against service names and
                    // subscription servicenames.
                    string AuthenticationName = Enum.GetName(typeof(Helepers.Enums.AuthenticationType), certificateDto.authenticationtype);

                    // Only new certificates (id 0) and moves are checked against the package;
                    // edits of existing certificates go to the else branch and need no payment.
                    if (certificateDto.certificateid == 0 || certificateDto.isfromMove)
                    {
                        PackageValidationResponseDto packageValidationResponseDto = new PackageValidationResponseDto();
                        packageValidationResponseDto = ServiceBase.ValidatePackage(App.UserId, AuthenticationName);
                        if (packageValidationResponseDto != null)
                        {
                            // No credit counts at all is treated as having no package: payment is
                            // required and this upload is counted as credit 1.
                            if (packageValidationResponseDto.totalcredits == null && packageValidationResponseDto.usedcredits == null)
                            {
                                IsserviceExpired = true;
                                certificateDto.creditcount = 1;
                            }
                            else
                            {
                                // Comparisons between nullable ints are false when either side is
                                // null. So used 5 of total 5 is expired, used 3 of 5 falls through
                                // and sets creditcount to 4, and if exactly one count is null
                                // neither branch assigns creditcount and the service is not marked
                                // expired.
                                if (packageValidationResponseDto.usedcredits >= packageValidationResponseDto.totalcredits)
                                {
                                    IsserviceExpired = true;
                                    certificateDto.creditcount = 1;
                                }
                                else
                                {
                                    if (packageValidationResponseDto.usedcredits <= packageValidationResponseDto.totalcredits)
                                    {
                                        if (packageValidationResponseDto.usedcredits == null)
                                        {
                                            certificateDto.creditcount = 1;
                                        }
                                        else
                                            certificateDto.creditcount = packageValidationResponseDto.usedcredits == null ? null : packageValidationResponseDto.usedcredits + 1;
                                    }
                                }
                            }

                            if (packageValidationResponseDto.packagename != null)
                            {
                                // Label such as "Basic - $10" built from the package name and
                                // price.
                                selectedPackageName = packageValidationResponseDto.packagename + " - $" + packageValidationResponseDto.price;
                            }
                            if (packageValidationResponseDto.usedcredits != null && packageValidationResponseDto.totalcredits != null)
                            {
                                // Remaining credits are total minus used, for example total 5 and
                                // used 2 give "You have 3 Credit(s) out of 5 Credit(s)".
                                AvailableCredits = "You have " + (packageValidationResponseDto.totalcredits - packageValidationResponseDto.usedcredits) + " Credit(s) out of " + packageValidationResponseDto.totalcredits + " Credit(s)";
                            }
                            // Copies the package's existing payment id onto the certificate so the
                            // saved document is linked to that payment.
                            if (packageValidationResponseDto.paymentid != null)
                                certificateDto.paymentid = packageValidationResponseDto.paymentid == null ? 0 : (int)packageValidationResponseDto.paymentid;
                            // Payment needed: show the wallet and payment layout, hide the files
                            // layout and load what can be bought.
                            if (IsserviceExpired)
                            {
                                WalletLayout = true;
                                FilesLayoutVisible = false;
                                var servicesDtos = await ServiceBase.GetServices();
                                if (servicesDtos != null && servicesDtos.Count() > 0)
                                {
                                    // FirstOrDefault picks the service named exactly like the
                                    // authentication name; the next line reads its name and price
                                    // to label the single-service option.
                                    servicedto = servicesDtos.Where(x => x.servicename == AuthenticationName).FirstOrDefault();
                                    SelectedServiceName = servicedto.servicename + " -$" + servicedto.price;
                                    SelectedSubscription = SelectedServiceName;
                                }
                                lstSubscriptions = await ServiceBase.GetSubscriptions();
                                if (lstSubscriptions != null)
                                {
                                    if (IsserviceExpired)
                                    {
                                        // With IsserviceExpired set on this path, the first branch
                                        // is the one taken, keeping only packages for this
                                        // authentication type.
                                        FiliteredSubscription = new ObservableCollection<SubscriptionDto>(lstSubscriptions.Where(a => a.servicenames.Contains(AuthenticationName)).ToList());
                                    }
                                    else if (isfilesizeExceed)
                                    {
                                        FiliteredSubscription = new ObservableCollection<SubscriptionDto>(lstSubscriptions.Where(a => a.servicenames.Contains(AuthenticationName)).ToList());
                                    }
                                    else if (IsserviceExpired && isfilesizeExceed)
                                    {
                                        FiliteredSubscription = lstSubscriptions;
                                    }
                                    // Builds the row text "name -$price" for each offered package
                                    // and wraps any description in square brackets.
                                    foreach (var item in FiliteredSubscription)
                                    {
                                        if (item.credits != null)
                                            item.PackageNameAndSize = item.packagename + " -$" + item.price;
                                        else
                                            item.PackageNameAndSize = item.packagename + " -$" + item.price;
                                        if (item.description != null)
                                        {
                                            item.description = "[ " + item.description + " ]";
                                        }
                                    }

                                    ListViewHeightRequest = FiliteredSubscription.Count * 50;
                                }

                                // Show the purchase options and hide the success panel until a
                                // payment completes.
                                PaymentView = true;
                                PaymnetSuccessView = false;
                            }
                            else
                            {
                                // Credits remain, so the upload counts as already paid: payment
                                // details collapse and the package name is shown.
                                WalletLayout = false;
                                FilesLayoutVisible = true;
                                IsPaymentDone = true;
                                IsPaymentInfoSubVisible = false;
                                showpackagename = true;
                            }
                        }
                    }
                    else
                    {
                        // Existing certificates being edited skip payment, and no package name is
                        // shown.
                        WalletLayout = false;
                        FilesLayoutVisible = true;
                        IsPaymentDone = true;
                        showpackagename = false;
                    }
                }
                else if (certificateDto.type == (int)Helepers.Enums.CertificateType.IssuedCertificate)
                {
                    WalletLayout = false;
                    FilesLayoutVisible = true;
                    IsPaymentDone = true;
                    showpackagename = false;
                }
                IsLoading = false;
            }
            catch (Exception)
            {
                IsLoading = false;
            }
            finally
            {
                IsLoading = false;
            }

        }
        /// <summary>
        /// Back, Cancel and Edit all pop one page off the navigation stack.
        /// </summary>
        public async void Back()
        {
            await this._navigationService.GoBackAsync();

        }
        public async void Cancel()
        {
            await this._navigationService.GoBackAsync();
        }
        public async void Edit()
        {
            await this._navigationService.GoBackAsync();
        }
        /// <summary>
        /// Collapses or expands the additional-information section. The IsLoading guard ignores
        /// taps while a load is running, and the arrow image decides the direction.
        /// </summary>
        public void AddInformationClicked()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                if (AddInfoArrow.ToString().Contains("UpArrow.png"))
                {
                    AddInfoArrow = "DownArrow.png";
                    AdditionalInformationSubVisible = true;
                }
                else
                {
                    AddInfoArrow = "UpArrow.png";
                    AdditionalInformationSubVisible = false;
                }
                IsLoading = false;
            }
        }
        /// <summary>
        /// Same toggle pattern for the payment information section, keyed on PayInfoArrow.
        /// </summary>
        public void PaymentClicked()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                if (PayInfoArrow.ToString().Contains("UpArrow.png"))
                {
                    PayInfoArrow = "DownArrow.png";
                    IsPaymentInfoSubVisible = true;
                }
                else
                {
                    PayInfoArrow = "UpArrow.png";
                    IsPaymentInfoSubVisible = false;
                }
                IsLoading = false;
            }
        }
        /// <summary>
        /// Same toggle pattern for the terms and conditions section, keyed on TermsArrow.
        /// </summary>
        public void TermsandConditionClicked()
        {
            if (!IsLoading)
            {
                IsLoading = true;
                if (TermsArrow.ToString().Contains("UpArrow.png"))
                {
                    TermsArrow = "DownArrow.png";
                    IsTermsandConditionSubVisible = true;
                }
                else
                {
                    TermsArrow = "UpArrow.png";
                    IsTermsandConditionSubVisible = false;
                }
                IsLoading = false;
            }
        }

        /// <summary>
        /// Ticking enables submit only if payment is already done; unticking always disables it.
        /// Paypal, BackfromStrip, ValidateCouponCode and RemoveCoupon re-check the same pair of
        /// flags.
        /// </summary>
        public void checkboxclicked()
        {
            if (CheckBoxImage.ToString().Contains("check_box_empty.png"))
            {
                CheckBoxImage = "check_box.png";
                IsCheckboxChecked = true;
                if (IsPaymentDone && IsCheckboxChecked)
                {
                    IsSubmitButtonEnabled = true;
                }
            }
            else
            {
                CheckBoxImage = "check_box_empty.png";
                IsCheckboxChecked = false;
                IsSubmitButtonEnabled = false;
            }
        }
        /// <summary>
        /// Selects a package: switches the single-service radio off and records the package's
        /// coupon code and id for coupon validation.
        /// </summary>
        public void RadioClicked(SubscriptionDto subscription)
        {

            selectedServiceImage = "RadioOff.png";
            SelectedServiceCouponCode = subscription.couponcode;
            selectedServiceId = subscription.packageId;
            foreach (var item in lstSubscriptions)
            {
                // Each item whose packageId matches is switched on and rebuilds paymentDto, so the
                // last match wins; every other item is switched off.
                if (item.packageId == subscription.packageId)
                {
                    paymentDto = new PaymentDto();
                    IsPaymentMethodsVisible = true;
                    item.Radio = "RadioOn.png";
                    SelectedSubscription = item.PackageNameAndSize;
                    paymentDto.packageid = item.packageId;
                    // Payment type 1 is also what Paypal writes; Stripe writes 2 and a coupon
                    // purchase writes 4.
                    paymentDto.paymenttype = 1;
                    paymentDto.size = item.size;
                    paymentDto.userid = App.UserId;
                    paymentDto.price = item.price;
                    FinalPrice = item.price;
                    paymentDto.servicetype = item.servicetype;
                    // Any coupon Savings already applied is subtracted again. For example price 25
                    // with Savings 0 gives Total 25 and Amount 2500.
                    CommonModel.Amount = FinalPrice * 100;
                    SubTotal = item.price;
                    Total = SubTotal - Savings;
                    SubTotalLabel = "$" + SubTotal.ToString("0.00");
                    TotalLabel = "$" + Total.ToString("0.00");
                    
                }
                else
                {
                    item.Radio = "RadioOff.png";
                }
            }
        }
        /// <summary>
        /// Selects the single service instead of a package; nothing happens when BindData found no
        /// matching service.
        /// </summary>
        public void selectedService()
        {
            if (servicedto != null)
            {
                if (FiliteredSubscription != null)
                {
                    // Select is lazy, so ToList forces it to run and switch every package radio
                    // off; without ToList no image would change.
                    FiliteredSubscription.Select(x => { x.Radio = "RadioOff.png"; return x; }).ToList();
                }
                paymentDto = new PaymentDto();
                IsPaymentMethodsVisible = true;
                selectedServiceImage = "RadioOn.png";
                // packageid 0 together with serviceid marks this as a service purchase rather than
                // a package purchase.
                paymentDto.packageid = 0;
                paymentDto.size = servicedto.size;
                paymentDto.userid = App.UserId;
                paymentDto.price = servicedto.price;
                FinalPrice = servicedto.price;
                paymentDto.servicetype = servicedto.servicetype;
                paymentDto.serviceid = servicedto.serviceid;
                CommonModel.Amount = FinalPrice * 100;
                SubTotal = servicedto.price;
                Total = SubTotal - Savings;
                SubTotalLabel = "$" + SubTotal.ToString("0.00");
                TotalLabel = "$" + Total.ToString("0.00");

            }
        }
        /// <summary>
        /// Checks a service type against the two limit flags and shows an alert before returning
        /// false.
        /// </summary>
        public bool validate(int serviceType)
        {
            // Any type other than 3 is rejected outright when both limits are hit.
            if (serviceType != 3 && isfilesizeExceed && IsserviceExpired)
            {
                DisplayAlert("", "Space and Service are exceeded.Please select valid option");
                return false;
            }
            // Each type passes only when its own limit is hit, and Both passes when either is.
            if (serviceType == (int)Helepers.Enums.ServiceType.Both)
            {
                if (isfilesizeExceed || IsserviceExpired)
                {
                    return true;
                }

            }
            if (serviceType == (int)Helepers.Enums.ServiceType.Space)
            {
                if (isfilesizeExceed)
                {
                    return true;
                }
            }
            if (serviceType == (int)Helepers.Enums.ServiceType.Service)
            {
                if (IsserviceExpired)
                {
                    return true;
                }
            }
            // When no rule passed, a Space type gets the "Service is expired" text and every other
            // type gets the "Space is exceeded" text.
            string message = "";
            if (serviceType == (int)Helepers.Enums.ServiceType.Space)
            {
                message = "Service is expired, Please select valid option";
            }
            else
            {
                message = "Space is exceeded, Please select valid option";
            }

            DisplayAlert("", message);
            return false;
        }
        /// <summary>
        /// Requires payment and the ticked terms. A new purchase in paymentDto is saved first and
        /// its id stored on the certificate; with no paymentDto, for example when existing credits
        /// cover the upload, it goes straight to saving the document.
        /// </summary>
        public async void Submit()
        {
            if(!IsPaymentDone)
            {
                DisplayAlert("", "Please make the payment");
                return;
            }
            if(!IsCheckboxChecked)
            {
                DisplayAlert("", "Please accept the terms and conditions");
                return;
            }
            if (IsPaymentDone)
            {
                if (paymentDto != null)
                {
                    var paymentId = await ServiceBase.SavePayment(paymentDto);
                    // SavePayment must return a positive id; 0 or less stops here and the document
                    // is not saved.
                    if (paymentId > 0)
                    {
                        certificateDto.paymentid = paymentId;
                        verifyCertificateName();
                    }
                    else
                    {
                        DisplayAlert("", "Something went wrong");
                    }
                }
                else
                {
                    verifyCertificateName();
                }
            }
            else
            {
                verifyCertificateName();
            }
        }
        /// <summary>
        /// Opens the PayPal SDK for one item priced at FinalPrice in USD; the double is cast to
        /// decimal as PayPalItem requires.
        /// </summary>
        public async void Paypal()
        {
            paymentDto.paymenttype = 1;
            var args = await CrossPayPalManager.Current.Buy(new PayPalItem("Cytanix", (decimal)FinalPrice, "USD"), 0, null, PaymentIntent.Order);
            switch (args.Status)
            {
                // Cancelled and Error leave every flag unchanged, so the user can pick a method
                // again.
                case PayPalStatus.Cancelled:
                    break;
                case PayPalStatus.Error:
                    break;
                // Success marks payment done, flips the payment and terms arrows, hides coupon
                // entry, order summary and payment methods, and shows the success panel.
                case PayPalStatus.Successful:
                    IsPaymentDone = true;
                    PayInfoArrow = "UpArrow.png";
                    TermsArrow = "UpArrow.png";
                    PaymnetSuccessView = true;
                    IsCouponCodeVisible = false;
                    OrderSummaryVisible = false;
                    IsPaymentMethodsVisible = false;
                    PaymentView = false;
                    if(IsPaymentDone && IsCheckboxChecked)
                    {
                        IsSubmitButtonEnabled = true;
                    }
                    break;
            }

        }
        /// <summary>
        /// Records the Stripe type, then broadcasts "Message" through MessagingCenter with this
        /// view model as sender; subscribers to that message drive the Stripe flow, and
        /// BackfromStrip is the method that marks it complete. Any exception is swallowed.
        /// </summary>
        public void Stripe()
        {
            try
            {
                paymentDto.paymenttype = 2;
                MessagingCenter.Send<ReviewAndFinishPageViewModel>(this, "Message");
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Saves the certificate and navigates onward. It re-checks payment and the terms because
        /// it is public and can be reached by routes other than Submit.
        /// </summary>
        public async void verifyCertificateName()
        {
            if (IsPaymentDone)
            {
                if (IsCheckboxChecked)
                {
                    IsLoading = true;
                    bool isSaved = false;
                    // A move goes to MoveTowallet and forces SelectedFromPage to "Wallet" so the
                    // wallet success page is chosen below; every other case uses SaveDocument.
                    if (certificateDto.isfromMove)
                    {
                        App.SelectedFromPage = "Wallet";
                        isSaved = await ServiceBase.MoveTowallet(certificateDto);
                    }
                    else
                    {
                        isSaved = await ServiceBase.SaveDocument(certificateDto);
                    }
                    IsLoading = false;
                    if (isSaved)
                    {
                        // The destination depends on where the flow started: Wallet shows the
                        // success message page, files opens MyFiles with the name and id, and
                        // LandingPage or RecentDocs choose by certificate type. Any other value
                        // saves without navigating.
                        if (App.SelectedFromPage == "Wallet")
                        {
                            NavigationParameters parameters = new NavigationParameters();
                            // The id check comes first, so a new certificate that is also flagged
                            // as a move reports "Uploaded", not "Moved".
                            if (certificateDto.certificateid == 0)
                            {
                                parameters.Add("SuccessMessage", certificateDto.certificatename + " Uploaded Successfully");
                            }
                            else if (certificateDto.isfromMove)
                            {
                                parameters.Add("SuccessMessage", certificateDto.certificatename + " Moved Successfully");
                            }
                            else
                            {
                                parameters.Add("SuccessMessage", certificateDto.certificatename + " Updated Successfully");
                            }
                            await this._navigationService.NavigateAsync("SelfVierfiedFileUploadSuccessMessage", parameters);
                        }
                        else if (App.SelectedFromPage == "files")
                        {
                            NavigationParameters parameters = new NavigationParameters();
                            parameters.Add("certificateName", certificateDto.certificatename);
                            parameters.Add("CertificateId", certificateDto.certificateid);
                            await this._navigationService.NavigateAsync("MyFiles", parameters);
                        }
                        else if (App.SelectedFromPage == "LandingPage")
                        {
                            // Self-verified certificates get the success message page; any other
                            // type goes to MyFiles.
                            if (certificateDto.type == (int)Helepers.Enums.CertificateType.SelfVerified)
                            {
                                NavigationParameters parameters = new NavigationParameters();
                                if (certificateDto.certificateid == 0)
                                {
                                    parameters.Add("SuccessMessage", certificateDto.certificatename + " Uploaded Successfully");
                                }
                                else
                                {
                                    parameters.Add("SuccessMessage", certificateDto.certificatename + " Updated Successfully");
                                }
                                await this._navigationService.NavigateAsync("SelfVierfiedFileUploadSuccessMessage", parameters);
                            }
                            else
                            {
                                NavigationParameters parameters = new NavigationParameters();
                                parameters.Add("certificateName", certificateDto.certificatename);
                                parameters.Add("CertificateId", certificateDto.certificateid);
                                await this._navigationService.NavigateAsync("MyFiles", parameters);
                            }

                        }
                        else if (App.SelectedFromPage == "RecentDocs")
                        {
                            if (certificateDto.type == (int)Helepers.Enums.CertificateType.SelfVerified)
                            {
                                NavigationParameters parameters = new NavigationParameters();
                                if (certificateDto.certificateid == 0)
                                {
                                    parameters.Add("SuccessMessage", certificateDto.certificatename + " Uploaded Successfully");
                                }
                                else
                                {
                                    parameters.Add("SuccessMessage", certificateDto.certificatename + " Updated Successfully");
                                }
                                await this._navigationService.NavigateAsync("SelfVierfiedFileUploadSuccessMessage", parameters);
                            }
                            else
                            {
                                NavigationParameters parameters = new NavigationParameters();
                                parameters.Add("certificateName", certificateDto.certificatename);
                                parameters.Add("CertificateId", certificateDto.certificateid);
                                await this._navigationService.NavigateAsync("MyFiles", parameters);
                            }
                        }
                    }
                    else
                    {
                        // A false save result leaves the user on this page with a generic alert.
                        DisplayAlert("", "Something went wrong");
                    }
                }
                else
                {
                    DisplayAlert("", "Please accept the terms and conditions");
                }
            }
            else
            {
                DisplayAlert("", "Please make payment");
            }
        }

        /// <summary>
        /// Completes a Stripe payment the same way as PayPal success, except it keeps the payment
        /// info section expanded instead of flipping arrows. Payment type 2 is written again here.
        /// </summary>
        public void BackfromStrip()
        {
            IsWebViewVisibile = false;
            IsPaymentDone = true;
            IsPaymentInfoSubVisible = true;
            PaymnetSuccessView = true;
            IsCouponCodeVisible = false;
            OrderSummaryVisible = false;
            PaymentView = false;
            IsPaymentMethodsVisible = false;
            paymentDto.paymenttype = 2;
            if (IsPaymentDone && IsCheckboxChecked)
            {
                IsSubmitButtonEnabled = true;
            }
        }
        /// <summary>
        /// Only hides the web view; payment state is untouched, so closing it does not count as
        /// paying.
        /// </summary>
        public void popupclose()
        {
            IsWebViewVisibile = false;
        }
        /// <summary>
        /// Applies a coupon to the selected package. It needs a non-blank code and a package chosen
        /// through RadioClicked, since selectedService leaves the id unchanged.
        /// </summary>
        public async void ValidateCouponCode()
        {
            SubscriptionDto subscriptionDto = null;
            if (string.IsNullOrWhiteSpace(CouponCode))
            {
                DisplayAlert("CouponCode", "Enter Coupon Code");
                return;
            }
            if (selectedServiceId == 0)
            {
                DisplayAlert("", "Please select option for payment");
                return;
            }
            if (filteredSubscription != null && filteredSubscription.Count > 0 && !string.IsNullOrEmpty(CouponCode))
            {
                // The lookup runs only when the clicked package carries its own coupon code. It
                // then needs a package in the offered list with the entered code, compared
                // case-insensitively, and the selected id.
                if (!string.IsNullOrEmpty(SelectedServiceCouponCode) && SelectedServiceCouponCode != "0")
                {
                    subscriptionDto = filteredSubscription.Where(s => s.couponcode.ToLower() == CouponCode.ToLower() && s.packageId == selectedServiceId).FirstOrDefault();
                }
                if (subscriptionDto != null)
                {
                    if (subscriptionDto.packageId == selectedServiceId)
                    {
                        // The server decides the discount. coupontype 1 is a flat amount and
                        // coupontype 2 a percentage of the package price, for example 25 percent
                        // of 40 saves 10. Any other type leaves the previous Savings in place.
                        var couponCode = await ServiceBase.GetCouponDetails(CouponCode);
                        if (couponCode != null && couponCode.Count > 0)
                        {
                            if (couponCode[0] != null && couponCode[0].coupontype == 1)
                            {
                                Savings = couponCode[0].price;
                            }
                            else if (couponCode[0] != null && couponCode[0].coupontype == 2)
                            {
                                Savings = (couponCode[0].price / 100) * (subscriptionDto.price);
                            }
                        }
                        else
                        {
                            DisplayAlert("", "Invalid Coupon Code");
                            return;
                        }
                    }
                    else
                    {
                        DisplayAlert("", "Invalid Coupon Code");
                        return;
                    }

                    // Shows the coupon's package summary in place of the purchase list and builds
                    // a new paymentDto for that package, with serviceid 0 and payment type 4.
                    PackageDetailsVisible = true;
                    PaymentView = false;
                    IsPaymentMethodsVisible = true;
                    isRemoveCouponCodeVisible = true;
                    paymentDto = new PaymentDto();
                    paymentDto.size = subscriptionDto.size;
                    
                    paymentDto.userid = App.UserId;
                    paymentDto.price = subscriptionDto.price;
                    // FinalPrice is overwritten with the discounted Total below, so PayPal and
                    // Amount use the reduced price. With price 40 and Savings 10, Total is 30 and
                    // Amount is 3000.
                    FinalPrice = subscriptionDto.price;
                    
                    paymentDto.servicetype = subscriptionDto.servicetype;
                    paymentDto.serviceid = 0;
                    paymentDto.packageid = subscriptionDto.packageId;
                    paymentDto.paymenttype = 4;
                    SubTotal = subscriptionDto.price;
                    CouponCodePackgeName = subscriptionDto.PackageNameAndSize;
                    // Shows the package's credits as both remaining and total.
                    CouponCodeCreditsInfo = "You have " + subscriptionDto.credits + "Credit(s) out of " + subscriptionDto.credits + "Credit(s)";
                    SavingsLabel = "-$" + Savings.ToString("0.00");
                    SubTotalLabel = "$" + SubTotal.ToString("0.00");
                    Total = SubTotal - Savings;
                    FinalPrice = Total;
                    CommonModel.Amount = FinalPrice * 100;
                    TotalLabel = "$" + Total.ToString("0.00");
                    // A coupon does not mark payment as done; submit is enabled here only if
                    // payment was already completed.
                    if (IsPaymentDone && IsCheckboxChecked)
                    {
                        IsSubmitButtonEnabled = true;
                    }
                }
                else
                {
                    DisplayAlert("", "Please enter valid CouponCode");
                }
            }
            else
            {
                DisplayAlert("", "Something went wrong");
            }
        }
        /// <summary>
        /// Clears the coupon and all totals, marks payment as not done, then reruns BindData to
        /// decide again whether payment is needed. FinalPrice, CommonModel.Amount and paymentDto
        /// keep their coupon values until an option is chosen again.
        /// </summary>
        public void RemoveCoupon()
        {
            CouponCode = "";
            selectedServiceId = 0;
            PackageDetailsVisible = false;
            PaymentView = true;
            isRemoveCouponCodeVisible = false;
            SubTotalLabel = "$0.00";
            TotalLabel = "$0.00";
            Savings = 0;
            SavingsLabel = "-$0.00";
            IsPaymentDone = false;
            IsSubmitButtonEnabled = false;
            IsPaymentMethodsVisible = false;
            BindData();
            // Runs after BindData's synchronous part, so it sees the IsPaymentDone that BindData
            // sets when no payment is needed; in the expired case it still sees false.
            if (IsPaymentDone && IsCheckboxChecked)
            {
                IsSubmitButtonEnabled = true;
            }
        }
        /// <summary>
        /// Reads the certificate from the CertificateDto parameter. If the key is missing or its
        /// value is null, nothing is bound and BindData does not run.
        /// </summary>
        public async void OnNavigatingTo(NavigationParameters parameters)
        {
            if (parameters.ContainsKey("CertificateDto"))
            {
                certificateDto = (CertificatesDto)parameters["CertificateDto"];
                if (certificateDto != null)
                {
                    CertificateName = certificateDto.certificatename;
                    // Issuer and issue date are copied only when non-empty, so an empty value
                    // leaves the previous display text in place.
                    if (!string.IsNullOrEmpty(certificateDto.issuer))
                    {
                        certificateIssuer = certificateDto.issuer;
                    }
                    if (!string.IsNullOrEmpty(certificateDto.issueddate))
                    {
                        IssueDate = certificateDto.issueddate;
                    }
                    BindData();
                }
            }
        }
    }
}
