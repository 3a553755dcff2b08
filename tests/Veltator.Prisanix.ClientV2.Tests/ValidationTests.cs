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
            Assert.Equal(valid, OibValidator.IsValid(oib));
        }

        [Fact]
        public void The_flags_let_a_foreign_identifier_and_an_unchecked_number_through()
        {
            // Letters pass when allowed, within eleven characters; digits still need their check digit.
            Assert.True(OibValidator.IsValid("AB123456789", onlyDigitsAllowed: false));
            Assert.False(OibValidator.IsValid("AB1234567", onlyDigitsAllowed: false));
            Assert.False(OibValidator.IsValid("12345678901", onlyDigitsAllowed: false));
            // The mini-admin's user check: the length only.
            Assert.True(OibValidator.IsValid("12345678901", false, true, false));
            Assert.False(OibValidator.IsValid("1234567890", false, true, false));
        }
    }
}
