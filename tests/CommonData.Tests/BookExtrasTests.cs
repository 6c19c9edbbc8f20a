using CalroBex;
using Xunit;
using static CommonData.Tests.PriceLists;

namespace CommonData.Tests
{
    /// <summary>The inserts and Friends' Books a book offers, as the price list loader sets them and the composer, the cart and the boxes test them.</summary>
    public class BookExtrasTests
    {
        [Fact]
        public void ABooksExtrasFromThePriceListPassTheTestsThatOfferThem()
        {
            string path = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllText(path, Document(Folder("Libri",
                Formato("Semplice", 101, 2, 0.5, Str("Tags", "Libri")),
                Formato("ConFriends", 102, 2, 0.5, Str("Tags", "Libri"), Int("HasMagazineHQ", 2), Int("HasFriend30x30", 1)))));
            var nm = new NodoManager();
            Assert.True(nm.LoadFromXML(path, new[] { "listino" }), nm.UltimoErrore.Descrizione);
            System.IO.File.Delete(path);
            ItemInformation semplice = nm.GetRenderProduct(nm.GetNodoByFormato(101), false).ItemInfo;
            ItemInformation friends = nm.GetRenderProduct(nm.GetNodoByFormato(102), false).ItemInfo;

            // BookComposer.AccessoryAndOfferBoxes offers a box unless FALSE, the insert converters show the option unless NONE, the cart picks
            // Magazine HQ unless NonPresente.
            foreach (TipoInserto nessuno in new[] { TipoInserto.FALSE, TipoInserto.NONE })
            {
                Assert.Equal(nessuno, semplice.HasInserto);
                Assert.Equal(nessuno, semplice.HasMagazineHQ);
                Assert.Equal(nessuno, semplice.HasFriend);
            }
            Assert.Equal(TipoInserto.NonPresente, semplice.HasMagazineHQ);
            Assert.NotEqual(TipoInserto.NonPresente, friends.HasMagazineHQ);
            Assert.NotEqual(TipoInserto.FALSE, friends.HasFriend);

            // The cart, the composer, the main window and the friends' box each name the 30x30 Friends' Book their own way.
            foreach (TipoFriends tipo in new[] { TipoFriends.FriendProfessional30x30, TipoFriends.FriendsBook3030Pro, TipoFriends.Prof20, TipoFriends.Professionale30x30 })
                Assert.Equal(tipo, friends.TipoFriend);
        }
    }
}
