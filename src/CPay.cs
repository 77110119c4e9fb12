/*
 * Holds one payment entry, made of a method name (Away), an amount (Money) and a bill ID, and
 * gathers further entries in the payaway list through addPayaway.
 */
using System.Collections.Generic;

namespace DA
{
    public class CPay
    {
        private string away;

        public CPay()
        {
        }

        public string Away
        {
            get { return away; }
            set { away = value; }
        }
        private decimal money;

        public decimal Money
        {
            get { return money; }
            set { money = value; }
        }

        public CPay(string away, decimal money)
        {
            Away = away;
            Money = money;
        }

        private string obID;

        public string ObID
        {
            get { return obID; }
            set { obID = value; }
        }

        /// <summary>
        /// Each CPay gets its own empty list, including the ones added to it. addPayaway appends a
        /// new CPay built from the name and amount only, with ObID left unset.
        /// </summary>
        public  List<CPay> payaway = new List<CPay>();
        public void addPayaway(string away,decimal money)
        {
            payaway.Add(new CPay(away,money));
        }
    }
}
