/*
 * Delegates that turn a photo or graphic ID into a path string.
 */
namespace CommonData
{
    public delegate string GetPathPhotoFromID(int IDFoto);
    public delegate string GetPathGraficaFromID(int IDGrafica);


}
