/*
 * Holds four strings for one product entry (image path, title, description and store category tag)
 * as plain get/set properties, with no validation, no defaults beyond null and no change
 * notification.
 */
using CommonData.StoreElement;
using TorvoLin.Manager;
using ImageUtility;
using Newtonsoft.Json;

namespace TorvoLin.Store2
{
    public class ProductInfoListDM
    {
        private string pathImg;
        private string titolo;
        private string desc;
        private string tagCategoriaStore;
        public string Desc
        {
            get { return desc; }
            set { desc = value; }
        }

        public string TagCategoriaStore
        {
            get { return tagCategoriaStore; }
            set { tagCategoriaStore = value; }
        }

        public string Titolo
        {
            get { return titolo; }
            set { titolo = value; }
        }

        public string PathImg
        {
            get { return pathImg; }
            set { pathImg = value; }
        }
    }
}
