/*
 * Declares access to local printers through System.Printing: enumerating them as Printer objects
 * and opening a Stream to a chosen printer, with a bVacuum flag passed when the stream is created.
 */
using System.Collections.Generic;
using System.IO;
using System.Printing;

namespace DeviceSettingsTool.App.Models.Services
{
    public interface ISpoolerService
    {
        /// <summary>
        /// ローカルプリンタ一覧を取得する
        /// </summary>
        /// <returns>取得したPrinterオジェクトのシーケンス</returns>
        IEnumerable<Printer> GetPrinters();

        /// <summary>
        /// Printerに対するストリームを作成する
        /// </summary>
        /// <param name="printer">Printer</param>
        /// <returns>プリンタのストリーム</returns>
        Stream CreateStream(Printer printer, bool bVacuum);
    }

}
