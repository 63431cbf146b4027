/*
 * Pharmacy returned by login and stored as JSON in settings; id is fixed at construction.
 */
using PhoneNumbers;

namespace Recekon.Models
{
	public class Pharmacy
	{
        public Pharmacy(int id, string name, string phoneNumber)
        {
            this.id = id;
            this.name = name;
            this.phoneNumber = phoneNumber;
        }

		public int id { get; }

		public string name { get; set; }

		public string phoneNumber { get; set; }
	}
}
