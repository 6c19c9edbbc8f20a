/*
 * Declares an empty manager class that has no members.
 */
using TorteNex;
using CommonData;

namespace TorvoLin.Manager
{
    public class LoCreiamoNoiManager
    {
    }
}
