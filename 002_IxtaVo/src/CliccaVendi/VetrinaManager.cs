/*
 * Declares a class with no state and only an empty constructor.
 */
namespace IxtaVo.CliccaVendi
{
    public class VetrinaManager
    {
        public VetrinaManager()
        {
        }
    }
}
