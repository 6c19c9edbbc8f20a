using System.Collections.Generic;

namespace EffectLibrary
{
    /// <summary>
    /// Static catalogue of the kinds of content that can be shown: a picture or a video, each
    /// with the key of the DataTemplate that ContentTemplateSelector looks up for it. Built on its
    /// first read and then reused.
    /// </summary>
    public static class ContentList
    {
        private static List<ContentViewItem> _contents = null;

        public static List<ContentViewItem> All
        {
            get
            {
                if (_contents == null)
                {
                    _contents = new List<ContentViewItem>();
                    _contents.Add(new ContentViewItem() { DisplayName = "Immagine", TemplateKey = "ImageTemplate" });
                    _contents.Add(new ContentViewItem() { DisplayName = "Video", TemplateKey = "VideoTemplate" });
                }
                return _contents;
            }
        }
    }
}
