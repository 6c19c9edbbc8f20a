// Stand-in for the XML namespace mapping of the absent Blend assembly Microsoft.Expression.Drawing:
// XAML that declares xmlns="http://schemas.microsoft.com/expression/2010/drawing" finds these shapes.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.microsoft.com/expression/2010/drawing", "Microsoft.Expression.Shapes")]
[assembly: XmlnsDefinition("http://schemas.microsoft.com/expression/2010/drawing", "Microsoft.Expression.Media")]
[assembly: XmlnsPrefix("http://schemas.microsoft.com/expression/2010/drawing", "ed")]
