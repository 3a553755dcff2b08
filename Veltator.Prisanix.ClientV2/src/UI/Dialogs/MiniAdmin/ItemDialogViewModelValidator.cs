/*
 * Checks the item dialog's view model with FluentValidation: a required name, length caps on name,
 * code and barcode, a positive-ID item type and unit of measure, a retail price of at least 0.01
 * unless the item type's ID is 4, and a tax group selection.
 */
using FluentValidation;
using Veltator.Prisanix.ClientV2.Common;
using Veltator.Prisanix.ClientV2.Models.Database;

namespace Veltator.Prisanix.ClientV2.UI.Dialogs.MiniAdmin
{
    public class ItemDialogViewModelValidator : AbstractValidator<ItemDialogViewModel>
    {
        public ItemDialogViewModelValidator()
        {
            RuleFor(x => x.Parameter.Item.Name).NotEmpty().WithMessage("Obavezan unos naziva artikla!").MaximumLength(300).WithMessage("Dozvoljen je unos do 300 znakova!");
            RuleFor(x => x.Parameter.Item.Code).MaximumLength(50).WithMessage("Dozvoljen je unos do 50 znakova!");
            RuleFor(x => x.Parameter.Item.Barcode).MaximumLength(50).WithMessage("Dozvoljen je unos do 50 znakova!");
            RuleFor(x => x.SelectedItemType).Must(x => IDAboveZero(x)).WithMessage("Obavezan unos tipa artikla!");
            // A null unit fails both NotEmpty and the ID check, so the same message may appear
            // twice.
            RuleFor(x => x.SelectedUnitOfMeasure).NotEmpty().WithMessage("Obavezan unos jedinice mjere!").Must(x => IDAboveZero(x)).WithMessage("Obavezan unos jedinice mjere!");
            When(x => x.SelectedItemType.ID != 4, () =>
            {
                // NotEmpty already rejects 0; the lower bound also rejects values like 0.005.
                RuleFor(x => x.Parameter.Item.RetailPrice).NotEmpty().WithMessage("Obavezan unos cijene artikla!").GreaterThanOrEqualTo(0.01M).WithMessage("Minimalna dozvoljena cijena je 0,01!");
            });
            // When the item's category carries a tax group (the box ticked and a category chosen),
            // the tax group selection is not checked.
            When(x => !(x.Parameter.Item.IsItemCategoryTaxGroup && x.SelectedCategory?.ID > 0), () =>
            {
                // Zero passes here; only a negative ID such as -1 fails.
                RuleFor(x => x.SelectedTaxGroup.TaxGroupID).GreaterThanOrEqualTo(0).WithMessage("Obavezan odabir porezne grupe!");
            });
        }

        private bool IDAboveZero(EnumKeyValue ekv)
        {
            return ekv.ID > 0;
        }
        private bool IDAboveZero(UnitOfMeasure uom)
        {
            // For a null unit, uom?.ID is null and null > 0 is false, so it counts as missing.
            return uom?.ID > 0;
        }
    }
}
