namespace TorvoLin
{
    public partial class H5Main
    {
    }
}
