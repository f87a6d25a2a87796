/*
 * Exposes ReadExcel, which returns null for every file name given.
 */
using OfficeOpenXml;
using System.Data;

namespace BookstoreApp.Utils
{
    public static class ExcelHelper
    {
        public static DataTable ReadExcel(string fileName)
        {
            return null;
        }
    }
}
