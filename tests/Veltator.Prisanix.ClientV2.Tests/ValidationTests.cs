/*
 * Tests the OIB check digit and its optional flags, and the item dialog's validator. The validator
 * is checked by joining its messages in order, so each step of the last test must change exactly
 * the listed errors.
 */
using System.Linq;
using Veltator.Prisanix.ClientV2.Models;
using Veltator.Prisanix.ClientV2.Models.Database;
using Veltator.Prisanix.ClientV2.UI.Dialogs.MiniAdmin;
using Veltator.Prisanix.ClientV2.Validation;
using Xunit;

namespace Veltator.Prisanix.ClientV2.Tests
{
    public class ValidationTests
    {
        [Theory]
        [InlineData("12345678903", true)]
        [InlineData("69435151530", true)]   // check digit 0
        [InlineData("12345678901", false)]  // wrong check digit
        [InlineData("1234567890", false)]   // ten digits
        [InlineData("123456789031", false)] // twelve digits
        [InlineData("1234567890A", false)]  // a letter
        [InlineData(null, false)]
        public void An_oib_is_eleven_digits_with_the_mod_11_10_check_digit(string oib, bool valid)
        {
            // The null case must give false rather than throw.
            Assert.Equal(valid, OibValidator.IsValid(oib));
        }

        [Fact]
        public void The_flags_let_a_foreign_identifier_and_an_unchecked_number_through()
        {
            // Letters pass when allowed, within eleven characters; digits still need their check digit.
            Assert.True(OibValidator.IsValid("AB123456789", onlyDigitsAllowed: false));
            // Nine characters fail even with letters allowed.
            Assert.False(OibValidator.IsValid("AB1234567", onlyDigitsAllowed: false));
            // A number made only of digits is still held to its check digit.
            Assert.False(OibValidator.IsValid("12345678901", onlyDigitsAllowed: false));
            // The mini-admin's user check: the length only.
            Assert.True(OibValidator.IsValid("12345678901", false, true, false));
            Assert.False(OibValidator.IsValid("1234567890", false, true, false));
        }
    
        [Fact]
        public void An_item_needs_a_name_codes_of_at_most_50_a_price_unless_of_type_4_and_a_tax_group_unless_its_category_s()
        {
            // An empty item with tax group -1 gives four errors: name, price twice (missing and
            // below 0.01) and tax group.
            var dialog = new ItemDialogViewModel { Parameter = new ItemEditModel(), SelectedItemType = new EnumKeyValue { ID = 1 }, SelectedUnitOfMeasure = new UnitOfMeasure { ID = 1 }, SelectedTaxGroup = new Tax { TaxGroupID = -1 } };
            string Errors() => string.Join(" ", new ItemDialogViewModelValidator().Validate(dialog).Errors.Select(e => e.ErrorMessage));
            Assert.Equal("Obavezan unos naziva artikla! Obavezan unos cijene artikla! Minimalna dozvoljena cijena je 0,01! Obavezan odabir porezne grupe!", Errors());

            var item = dialog.Parameter.Item;
            (item.Name, item.Code, item.RetailPrice, item.IsItemCategoryTaxGroup, dialog.SelectedCategory) = ("Kava", new string('1', 51), 0.005m, true, new ItemCategory { ID = 1 });
            Assert.Equal("Dozvoljen je unos do 50 znakova! Minimalna dozvoljena cijena je 0,01!", Errors());
            (item.Code, dialog.SelectedItemType) = ("1", new EnumKeyValue { ID = 4 });
            Assert.Equal("", Errors());
        }
    }
}
