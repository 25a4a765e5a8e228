/*
 * Plain record of a code, a path and a CRC; the strings default to empty.
 */
namespace FenriVia
{
    public class file
    {
        public int code { get; set; }
        public string path { get; set; } = "";

        public string crc { get; set; } = "";
    }
}
