// Stand-in for RedEyeRemoval.RedEyesRemovalForm, the outside red-eye removal tool, which is not
// served: it edits nothing and hands the photo back where it was.
namespace RedEyeRemoval
{
    public static class RedEyesRemovalForm
    {
        /// <summary>
        /// Returns the path of the photo to use after red-eye removal: the input path, unchanged.
        /// </summary>
        public static string OpenRedEyeRemoval(string path)
        {
            return path;
        }
    }
}
