/*
 * Reads printer names through System.Drawing.Printing: the default printer comes from one shared
 * PrintDocument, and the installed printers come from PrinterSettings.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using System.Windows;
using System.Windows.Documents;

namespace PrinterHelpers
{
    class PrinterInfo
    {
        /// <summary>
        /// A new PrintDocument's settings point at the system default printer, which is what
        /// GetDefaultPrinterName reads.
        /// </summary>
        private static PrintDocument doc = new PrintDocument();

        /// <summary>
        /// 当前电脑的默认打印机
        /// </summary>
        /// <returns></returns>
        public static string GetDefaultPrinterName()
        {
            return doc.PrinterSettings.PrinterName;
        }

        /// <summary>
        /// 获取本地打印机的集合
        /// </summary>
        /// <returns></returns>
        public static List<string> GetPrinterNames()
        {
            List<string> list = new List<string>();

            // The default printer is added first and installed printers follow without duplicates,
            // so index 0 is always the default.
            list.Add(GetDefaultPrinterName());

            foreach (String sPrinter in PrinterSettings.InstalledPrinters)
            {
                if (!list.Contains(sPrinter))
                {
                    list.Add(sPrinter);
                }
            }

            return list;
        }

    }
}
