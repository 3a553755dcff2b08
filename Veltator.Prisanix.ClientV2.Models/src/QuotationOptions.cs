using Prism.Mvvm;

namespace Veltator.Prisanix.ClientV2.Models
{
    /// <summary>
    /// Options for sale page.
    /// </summary>
    public class QuotationOptions : TerminalDocumentOptions
    {
        /// <summary>
        /// Sale page options that add the fiscal flag to the shared terminal document options.
        /// </summary>
        private bool _isFiscal;
        /// <summary>
        /// Creates fiscal cash reciept.
        /// </summary>
        public bool IsFiscal
        {
            get => _isFiscal;
            set
            {
                if (_isFiscal == value)
                    return;

                // OnPropertyChanged comes from the base class, which is expected to be bindable.
                _isFiscal = value;
                OnPropertyChanged(nameof(IsFiscal));
            }
        }
    }
}
