/*
 * Calls the UI value converters and the number check of CustomEntry directly, under the hr-HR
 * culture, and checks how amounts, times, dates, item counts and typed numbers are read and shown.
 */
using System;
using System.Globalization;
using Veltator.Prisanix.ClientV2.UI.Converters;
using Veltator.Prisanix.ClientV2.UI.Renderers;
using Xunit;

namespace Veltator.Prisanix.ClientV2.Tests
{
    public class ConverterTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so this constructor sets the culture before
        /// every test.
        /// </summary>
        public ConverterTests()
        {
            // The program runs in Croatian, as its host sets it.
            CultureInfo.CurrentCulture = new CultureInfo("hr-HR");
        }

        private static object Convert(Xamarin.Forms.IValueConverter converter, object value, Type targetType = null, object parameter = null)
        {
            return converter.Convert(value, targetType ?? typeof(string), parameter, CultureInfo.CurrentCulture);
        }

        [Fact]
        public void AmountBeingTypedKeepsItsSeparatorAndRoundedDropsDecimals()
        {
            var converter = new DecimalCurrencyValueConverter();

            // "12.5" is read with the dot as the decimal separator. "12," reads back as 12 and is
            // shown again as "12,", so an amount still being typed keeps its separator.
            Assert.Equal(12.5m, converter.ConvertBack("12.5", typeof(decimal), "Price", CultureInfo.CurrentCulture));
            Assert.Equal(12m, converter.ConvertBack("12,", typeof(decimal), "Price", CultureInfo.CurrentCulture));
            Assert.Equal("12,", Convert(converter, 12m, parameter: "Price"));
            Assert.Null(converter.ConvertBack("", typeof(decimal?), "Price", CultureInfo.CurrentCulture));
            // Zero shows as an empty field, and an empty field reads back as null for a nullable
            // decimal.
            Assert.Equal("", Convert(converter, 0m, parameter: "Price"));
            // With the ROUNDED parameter, 12,75 becomes 12, not 13, so the decimals are dropped.
            Assert.Equal(12m, converter.ConvertBack("12,75", typeof(decimal), "QuantityROUNDED", CultureInfo.CurrentCulture));
        }

        [Fact]
        public void TimesAreShownInCroatianTime()
        {
            // 10:00 UTC in July is 12:00 in Zagreb (UTC+2).
            Assert.Equal("01.07.2024. 12:00", Convert(new CroatianTimeOffsetStringConverter(), new DateTimeOffset(2024, 7, 1, 10, 0, 0, TimeSpan.Zero)));
            // Dates are shown without leading zeros and read back from the same form.
            Assert.Equal("5.3.2024.", Convert(new DateStringConverter(), new DateTime(2024, 3, 5)));
            Assert.Equal(new DateTime(2024, 3, 5), new DateStringConverter().ConvertBack("5.3.2024.", typeof(DateTime), null, CultureInfo.CurrentCulture));
        }

        [Theory]
        [InlineData(1, "1 artikl")]
        [InlineData(3, "3 artikla")]
        [InlineData(12, "12 artikala")]
        [InlineData(21, "21 artikl")]
        [InlineData(25, "25 artikala")]
        public void ItemCountTakesTheCroatianPlural(int quantity, string expected)
        {
            // Counts ending in 1 take "artikl", counts ending in 2 to 4 take "artikla", and 11 to
            // 14 take "artikala". So 21 gives "artikl", but 12 gives "artikala".
            Assert.Equal(expected, Convert(new BucketQuantityConverter(), (decimal)quantity));
        }

        [Theory]
        [InlineData("", true, false, true)]
        [InlineData("12,", true, false, true)]
        [InlineData("1.25", true, false, true)]
        [InlineData("1,255", true, false, false)]
        [InlineData("1,5", false, false, false)]
        [InlineData("-", true, true, true)]
        [InlineData("-3", true, false, false)]
        [InlineData("12a", true, false, false)]
        public void NumberEntryTakesOnlyNumbersItAllows(string text, bool allowDecimal, bool allowNegative, bool expected)
        {
            // With the 2 passed here, "1,255" fails while "1.25" passes. A lone "-" is accepted
            // when negatives are allowed, so typing can begin with the sign.
            Assert.Equal(expected, CustomEntry.IsNumber(text, allowDecimal, allowNegative, 2));
        }
    }
}
