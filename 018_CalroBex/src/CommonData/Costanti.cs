/*
 * Shared read-only values: two integer order identifiers and two image file-name suffixes. Being
 * static readonly rather than const, they are read at runtime, not copied into other assemblies at
 * build time.
 */
namespace CommonData
{
    public static class Costanti
    {                       
        public static readonly int CARRELLO_IDENTIFICATIVO_ORDINE = 100;
        public static readonly int CARRELLO_IDENTIFICATIVO_ORDINE_GADGET = 101;
    }

    public static class CostantiVetrina
    {
        public static readonly string imageCopertinaVetrina = "_MinVetr.jpg";
        public static readonly string imageCopertinaDettagli = "_MinDett.jpg";
    }
}
