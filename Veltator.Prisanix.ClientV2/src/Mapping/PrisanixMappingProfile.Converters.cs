/*
 * Provides two AutoMapper value converters for the mapping profile: one writes decimals as
 * two-decimal text, the other strips diacritics from strings.
 */
using AutoMapper;
using Diacritics.Extensions;
using System.Globalization;

namespace Veltator.Prisanix.ClientV2.Mapping
{
    public partial class PrisanixMappingProfile : Profile
    {
        private class DecimalToStringConverter : IValueConverter<decimal, string>
        {
            /// <summary>
            /// The invariant culture keeps a dot separator whatever the current culture is, so
            /// 3.456m becomes "3.46".
            /// </summary>
            public string Convert(decimal source, ResolutionContext context) => source.ToString("0.00", CultureInfo.InvariantCulture);
        }

        private class RemoveDiacriticsConverter : IValueConverter<string, string>
        {
            public string Convert(string source, ResolutionContext context) => source.RemoveDiacritics();
        }
    }
}
