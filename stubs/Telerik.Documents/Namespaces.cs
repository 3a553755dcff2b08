// Stands in for namespaces of Telerik Document Processing that the code imports but takes no
// type from; a namespace exists only with a type in it.
namespace Telerik.Windows.Documents.FormatProviders.Pdf
{
    class Placeholder
    {
    }
}

namespace Telerik.Windows.Documents.Fixed.FormatProviders.Pdf.ImportExport
{
    class Placeholder
    {
    }
}

namespace Telerik.Windows.Documents.Fixed.Model.Common
{
    class Placeholder
    {
    }
}

namespace Telerik.Windows.Documents.Fixed.Model.Graphics
{
    class Placeholder
    {
    }
}

namespace Telerik.Windows.Documents.Media
{
    class Placeholder
    {
    }
}
