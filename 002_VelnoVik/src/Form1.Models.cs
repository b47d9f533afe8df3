using System.Data;

namespace VelnoVik
{
    public partial class Form1
    {
        // Sayfa tablosunda JSON olarak saklanan yetki bayrakları.
        public class UserAutModel
        {
            public bool Add { get; set; }
            public bool Delete { get; set; }
            public bool Edit { get; set; }
            public string Folder { get; set; }
            public string buttonhtmlcolor { get; set; }
            public bool CRMAllAct { get; set; }
            public bool BuyPriceView { get; set; }
            public bool ActRemView { get; set; }
            public bool isCanDiscount { get; set; }
            public bool isAbleChangePrice { get; set; }
        }

        // Yetkisiz kullanıcı listesinde kullanıcı numarasını arar.
        public class UserIdFilter
        {
            public string userId;

            public bool Matches(UnAutUser user)
            {
                return user.UserId == userId;
            }
        }

        private partial class DetailContainer
        {
            private DataTable detailTable;
        }
    }
}
