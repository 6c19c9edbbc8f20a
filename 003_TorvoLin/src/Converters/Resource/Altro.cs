namespace TorvoLin.Resource
{
    /// <summary>
    /// Names of the price-list nodes under a format that group its varied covers; the converters
    /// take them with nameof, so each name is the node's name.
    /// </summary>
    public static class Altro
    {
        public const string VarieCopertine = "VarieCopertine";
        public const string VarieCopertineNew = "VarieCopertineNew";
        public const string VarieCopertineFoil = "VarieCopertineFoil";
    }
}
