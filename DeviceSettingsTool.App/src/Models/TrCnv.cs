/*
 * Wraps a native converter library that turns BIN print data into Pd3 files and Pd3 files into BLF
 * files. Initialize loads the library by file name through the nested DllInvoke, which holds the
 * module handle. It then calls the library's Initialize export with a printer ID. Each conversion
 * method looks up its export by name on every call and wraps the address in a matching delegate.
 * It returns false when the export is absent, otherwise the native result. Initialize has to run
 * before either conversion, because the loader field stays null until then, and disposing TrCnv
 * disposes the loader, which frees the module.
 */
using System;
using System.Runtime.InteropServices;

namespace DeviceSettingsTool.App.Models
{
    /// <summary>
    /// BLF変換モジュールを使用するためのクラスです。
    /// </summary>
    public class TrCnv : IDisposable
    {
        /// <summary>
        /// DLLを実行するためのクラスです。
        /// </summary>
        public class DllInvoke : IDisposable
        {
            /// <summary>
            /// Module handle returned by LoadLibraryW; zero means the load failed or the module has
            /// already been freed.
            /// </summary>
            private IntPtr hLib;

            /// <param name="pDLLPath">実行するDLLのパス</param>
            public DllInvoke(string pDLLPath)
            {
                // DLLをロード
                hLib = NativeMethods.LoadLibraryW(pDLLPath);
            }

            /// <summary>
            /// Frees the module even when Dispose was never called, because Dispose(bool) ignores
            /// its flag and releases any handle still held.
            /// </summary>
            ~DllInvoke()
            {
                Dispose(false);
            }

            /// <summary>
            /// DLL内の関数を実行します。
            /// </summary>
            /// <param name="pAPIName">API名</param>
            /// <param name="pType">メソッドタイプ</param>
            public Delegate Invoke(string pAPIName, Type pType)
            {
                // Returns IntPtr.Zero when the library failed to load or does not export this
                // name, and then no delegate (null) is returned.
                IntPtr procAddress = NativeMethods.GetProcAddress(hLib, pAPIName);
                return IntPtr.Zero == procAddress ? null : Marshal.GetDelegateForFunctionPointer(procAddress, pType);
            }

            /// <summary>
            /// リソースを破棄します。
            /// </summary>
            protected virtual void Dispose(bool pBlnDisposing)
            {
                if (!mBlnDisposedValue)
                {
                    if (IntPtr.Zero != this.hLib)
                    {
                        NativeMethods.FreeLibrary(this.hLib);
                        // Zeroing the handle makes IsLibLoaded report false and keeps Invoke from
                        // passing a freed handle to GetProcAddress.
                        this.hLib = IntPtr.Zero;
                    }
                    mBlnDisposedValue = true;
                }
            }
            private bool mBlnDisposedValue = false;

            /// <summary>
            /// リソースを解放します。
            /// </summary>
            public void Dispose()
            {
                Dispose(true);
                // The handle is already released at this point, so the finalizer has nothing left
                // to do.
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// DLLロードに成功しているか判定します。
            /// </summary>
            /// <returns>
            /// true: 成功 / false: 失敗
            /// </returns>
            public bool IsLibLoaded()
            {
                // This reflects only whether a handle is held; it says nothing about which exports
                // the module provides.
                return (IntPtr.Zero != hLib) ? true : false;
            }
        }

        #region API名
        private static class NativeMethods
        {
            /// <summary>
            /// A bare file name such as TrCnv.dll is resolved through the system DLL search order.
            /// </summary>
            [DllImport("kernel32.dll", CharSet = CharSet.Unicode, ThrowOnUnmappableChar = true, BestFitMapping = false)]
            public static extern IntPtr LoadLibraryW(string path);

            /// <summary>
            /// Export names are ANSI strings, so this entry point is bound with CharSet.Ansi; a
            /// name with unmappable characters throws instead of being best-fit converted.
            /// </summary>
            [DllImport("kernel32.dll", CharSet = CharSet.Ansi, ThrowOnUnmappableChar = true, BestFitMapping = false)]
            public static extern IntPtr GetProcAddress(IntPtr lib, String funcName);

            [DllImport("kernel32.dll", ThrowOnUnmappableChar = true, BestFitMapping = false)]
            public static extern bool FreeLibrary(IntPtr lib);
        }
        #endregion

        #region DLL内メソッドの処理形式定義
        // 初期化
        public delegate bool InitializeMethod(string pStrPrinterID);
        // BINファイルPD3化
        public delegate bool CnvBinToPd3Method(string pStrBinFilePath, string pStrPd3FilePath);
        // PD3ファイルBLF化
        public delegate bool CnvPd3ToBlfMethod(string pStrPd3FilePath, string pStrBlfFilePath);
        #endregion

        /// <summary>
        /// The loader stays null until Initialize runs, so both conversion methods depend on
        /// Initialize having been called first.
        /// </summary>
        public TrCnv()
        {
            objBLFConverter = null;
        }

        /// <summary>
        /// 初期化処理を行います。
        /// </summary>
        private bool LoadBLFDLLInDriverFolder()
        {
            // DLLのパス
            string strDriverPath = "TrCnv.dll";

            // Pd3ConvertDLLクラスの初期化
            objBLFConverter = new DllInvoke(strDriverPath);

            // ロード成功したか
            return objBLFConverter.IsLibLoaded();
        }

        /// <summary>
        /// 初期化処理を行います。
        /// 【事前準備】
        /// DLL ファイルを任意のフォルダに格納してください。
        /// 【注意事項】
        /// DLL を使用するアプリケーションのプロセスのビット数（32bit //64bit）と
        /// DLL のビット数を合わせてください。
        /// </summary>
        /// <param name="pStrPrinterID">ドライバのプリンタ情報に格納しているプリンタID</param>
        /// <returns>
        /// true: 成功/ false: 失敗
        /// </returns>
        public bool Initialize(string pStrPrinterID)
        {
            // A load failure, for example a DLL whose bitness differs from the process, returns
            // false here without reaching the native Initialize.
            if (false == LoadBLFDLLInDriverFolder())
            {
                return false;
            }

            InitializeMethod objInitialize = (InitializeMethod)objBLFConverter.Invoke("Initialize", typeof(InitializeMethod));

            if (null == objInitialize)
            {
                return false;
            }

            // The native function's own success flag becomes the result.
            return objInitialize(pStrPrinterID);
        }

        /// <summary>
        /// 印刷データ(BIN)→印刷データ(Pd3)変換
        /// BINフォーマットの印刷データをPd3ファイルに出力します。
        /// BINの印刷データを画像化したPd3ファイルを作成します。
        /// (出力されるBINファイルは印刷を行うデータです。)
        /// </summary>
        /// <param name="pStrBinFilePath">変換元BINファイルのフルパス</param>
        /// <param name="pStrPd3FilePath">変換後Pd3ファイルのフルパス</param>
        /// <returns>
        /// true: 成功/ false: 失敗
        /// </returns>
        public bool CnvBinToPd3(string pStrBinFilePath, string pStrPd3FilePath)
        {
            // The export is resolved again on every call; a missing CnvBinToPd3 export gives
            // false, not an exception.
            CnvBinToPd3Method objCnvBinToPd3 = (CnvBinToPd3Method)objBLFConverter.Invoke("CnvBinToPd3", typeof(CnvBinToPd3Method));

            if (null == objCnvBinToPd3)
            {
                return false;
            }

            return objCnvBinToPd3(pStrBinFilePath, pStrPd3FilePath);
        }

        /// <summary>
        /// 印刷データ(Pd3)BLF変換
        /// Pd3フォーマットの印刷データをBLFファイルに変換します。
        /// </summary>
        /// <param name="pStrPd3FilePath">変換元Pd3ファイルのフルパス</param>
        /// <param name="pStrBlfFilePath">変換後BLFファイルのフルパス</param>
        /// <returns>
        /// true: 成功/ false: 失敗
        /// </returns>
        public bool CnvPd3ToBlf(string pStrPd3FilePath, string pStrBlfFilePath)
        {
            // Uses the same lookup as CnvBinToPd3, against the CnvPd3ToBlf export.
            CnvPd3ToBlfMethod objCnvPd3ToBlf = (CnvPd3ToBlfMethod)objBLFConverter.Invoke("CnvPd3ToBlf", typeof(CnvPd3ToBlfMethod));

            if (null == objCnvPd3ToBlf)
            {
                return false;
            }

            return objCnvPd3ToBlf(pStrPd3FilePath, pStrBlfFilePath);
        }


        #region デストラクタ
        /// <summary>
        /// Pd3変換で利用しているリソースを開放します。
        /// </summary>
        /// <param name="pBlnDisposing">
        /// 開放するリソースの選択フラグ。
        /// true:Dll開放/ false:Dll非開放
        /// </param>
        protected virtual void Dispose(bool pBlnDisposing)
        {
            // 開放されていなければ
            if (!blnDisposedValue)
            {
                // Dllも開放する場合
                if (pBlnDisposing && objBLFConverter != null)
                {
                    // ライブラリ開放
                    objBLFConverter.Dispose();
                }
                // This is set even when pBlnDisposing is false; in that case the loader is left to
                // its own finalizer.
                blnDisposedValue = true;
            }
        }

        /// <summary>
        /// デストラクタ。
        /// 本クラスで利用しているリソースを開放します。
        /// </summary>
        public void Dispose()
        {
            // リソースを開放
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        /// <summary>
        /// A new loader is assigned on each Initialize call, and Dispose(true) disposes it.
        /// </summary>
        private DllInvoke objBLFConverter;
        private bool blnDisposedValue = false; // 重複する呼び出しを検出するには

    }
}
