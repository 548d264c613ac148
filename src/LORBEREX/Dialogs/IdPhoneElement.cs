/*
 * Holds an ID and a phone number as a pair that is passed by value.
 */
namespace LORBEREX.Dialogs
{
    public struct IdPhoneElement
    {
        public string Id;
        public string PhoneNo;
        public IdPhoneElement(string idNo, string phoneNo)
        {
            this.Id = idNo;
            this.PhoneNo = phoneNo;
        }
    }
}
