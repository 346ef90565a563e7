/*
 * Shared helpers that convert between device response or command byte arrays and the text values
 * used for settings. Fetch helpers first require the response to have exactly the expected length,
 * then read one or two bytes at given positions, either mapping them through a byte-to-text table
 * or combining them into an integer. Update helpers copy a command template and write the encoded
 * value into the copy at given positions, so the template passed in is left unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using DeviceSettingsTool.Command.Exceptions;

namespace DeviceSettingsTool.Command
{
    public class CommonOptions
    {
        //汎用の設定項目のパラメータリスト
        public static readonly Dictionary<byte, string> dicGeneralSwitchParameter = new Dictionary<byte, string>
        {
            { 0x00, "Off" },
            { 0x01, "On" }
        };
        //一般的な書き込みを行う際に使用するデータのポジション
        public static readonly int intGeneralParamUpdatePosition = 9;
        //一般的な取得を行う際に使用するデータのポジション
        public static readonly int intGeneralParamFetchPosition = 2;

        //一般の取得コマンドが実行された場合の共通操作
        public static string ParseResponse(IEnumerable<byte> pData, int pFetchingSize, int pParamFetchPosition, Dictionary<byte, string> pParameter, string pStrName, byte pBytDefault)
        {
            var data = pData.ToList();
            if (data.Count != pFetchingSize)
            {
                throw new InvalidResponseException(pStrName);
            }
            var defaultByte = pBytDefault;
            // A byte missing from the table falls back to pBytDefault; for example, with
            // dicGeneralSwitchParameter and default 0x00, a received 0x05 yields "Off". The
            // default itself must be a key, or the lookup below throws KeyNotFoundException.
            if (pParameter.ContainsKey(data[pParamFetchPosition]))
            {
                defaultByte = data[pParamFetchPosition];
            }
            return pParameter[defaultByte];
        }

        public static string ParseResponseNoDefault(IEnumerable<byte> pData, int pFetchingSize, int pParamFetchPosition, Dictionary<byte, string> pParameter, string pStrName)
        {
            var data = pData.ToList();
            // Unlike the overload above, an unmapped byte is treated as a bad response instead of
            // falling back to a default.
            if ((data.Count != pFetchingSize) || (!pParameter.ContainsKey(data[pParamFetchPosition])))
            {
                throw new InvalidResponseException(pStrName);
            }
            return pParameter[data[pParamFetchPosition]];
        }

        //Int型のデータをレスポンスから取得する
        public static string ParseResponse(IEnumerable<byte> pData, int pFetchingSize, int[] pParamFetchPosition, string pStrName)
        {
            var data = pData.ToList();
            if (data.Count != pFetchingSize)
            {
                throw new InvalidResponseException(pStrName);
            }
            //取得ポジションが一つしかなければLowのみ
            if(1==pParamFetchPosition.Length)
            {
                // With one position the high byte is passed as 0; with two or more, only the first
                // two positions are used, as low and high.
                return SettingCommandCalculation.ConvertLoHiIntoInt(data[pParamFetchPosition[0]],0).ToString();
            }
            return SettingCommandCalculation.ConvertLoHiIntoInt(data[pParamFetchPosition[0]], data[pParamFetchPosition[1]]).ToString();

        }
        //Param型のデータを更新対象バイト配列に設定する
        public static byte[] UpdatingCommand(Value pValue, int pParamUpdatePosition, byte[] pUpdatingCommand, Dictionary<byte, string> pParameter, string pStrName)
        {
            var commandBytes = pUpdatingCommand.ToArray();
            // Matching is done on the text form of the value, and text that is not in the table
            // raises InvalidResponseException.
            if (pParameter.ContainsValue(pValue.ToString()))
            {
                var key = pParameter.First(x => x.Value == pValue).Key;
                // The caller's array is copied, and the copy is changed and returned.
                commandBytes[pParamUpdatePosition] = key;
            }
            else
            {
                throw new InvalidResponseException(pStrName);
            }
            return commandBytes;
        }

        //Int型のデータを更新対象バイト配列に設定する
        public static byte[] UpdatingCommand(Value pValue, int[] pParamUpdatePosition, byte[] pUpdatingCommand, int pMinValue, int pMaxValue, int pDefaultValue)
        {
            var commandBytes = pUpdatingCommand.ToArray();
            int intValue =0;
            // A string that does not parse as an integer, or a non-string value with no integer,
            // becomes pDefaultValue; for example, with range 0 to 100 and default 50, "abc" gives
            // 50.
            if(pValue.GetValueType() == typeof(string))
            {
                if(!int.TryParse(pValue.AsString(), out intValue))
                {
                    intValue = pDefaultValue;
                }
            }
            else
            {
                intValue = pValue.AsInteger() ?? pDefaultValue;
            }
            //画面からの入力値であり不正な値は来ないはずだが、
            //万一に備えデフォルト値に書き換える
            if ((intValue>pMaxValue) || (intValue<pMinValue))
            {
                // Both bounds are inclusive, so 100 with a maximum of 100 is kept, while 101
                // becomes the default.
                intValue = pDefaultValue;
            }
            byte[] retvalue = SettingCommandCalculation.ConvertIntIntoLoHi(intValue);
            // Bytes from ConvertIntIntoLoHi go in order, one per position, so positions {9, 10}
            // receive the first and second bytes.
            for (int count = 0; count < pParamUpdatePosition.Length; count++)
            {
                commandBytes[pParamUpdatePosition[count]] = retvalue[count];
            }
            return commandBytes;
        }

        //値に対応するbyte型のデータを取得する
        public static byte GetCommandByte(Value pValue, Dictionary<byte, string> pParameter, string pStrName)
        {
            // Uses the same lookup as the table-based UpdatingCommand but returns the byte instead
            // of writing it into a command.
            if (pParameter.ContainsValue(pValue.ToString()))
            {
                return pParameter.First(x => x.Value == pValue).Key;
            }
            throw new InvalidResponseException(pStrName);

        }

        //byte型のデータをレスポンスから取得する
        public static byte ParseResponse(IEnumerable<byte> pData, int pFetchingSize, int pParamFetchPosition, string pStrName)
        {
            var data = pData.ToList();
            if (data.Count != pFetchingSize)
            {
                throw new InvalidResponseException(pStrName);
            }
            // Returns the raw byte with no table lookup; a position past the expected size throws
            // from the list indexer, not as an invalid response.
            return data[pParamFetchPosition];
        }
    }
}
