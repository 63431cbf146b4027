/*
 * Holds a single code string, set through the constructor.
 */
namespace Recekon.Models
{
    public class ResponeBody
    {
        public string code { get; set; }

        public ResponeBody(string code)
        {
            this.code = code;
        }
    }
}
