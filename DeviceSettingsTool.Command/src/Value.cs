/*
 * Wraps one setting value, of type Int32, Single, String or byte array, or no value at all, so
 * commands can take any of them through one parameter type. Implicit conversions let callers pass
 * plain literals. They also make a comparison written as string == Value resolve to this class's
 * == operator, which the setting commands rely on when they look up a table entry. Equality
 * compares the stored runtime type first and then the content. The typed As methods never convert
 * between types; they return null when the stored type differs.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DeviceSettingsTool.Command
{
    /// <summary>
    /// <see cref="ProductSettingsSetAndReadCommand"/> が保持する値。
    /// <para>値はプリンタから取得した値や更新値を保持するために利用する。
    /// 情報は値の種類（<see cref="Int32"/> や <see cref="Single"/>、文字列、<see cref="Byte"/>の配列のいずれか）と、値を保持する。</para>
    /// </summary>
    public class Value
    {
        /// <summary>
        /// Holds a boxed Int32 or Single, a String, a byte array, or null for an empty value. No
        /// other type can be stored, because every constructor takes one of these.
        /// </summary>
        private readonly object _value;

        /// <summary>
        /// 空のオブジェクト。
        /// </summary>
        public static readonly Value Empty = new Value();

        /// <summary>
        /// 空の値 (<see cref="Empty"/>) を返すコンストラクタ。
        /// </summary>
        public Value() { _value = null; }

        /// <summary>
        /// 指定した値から Value オブジェクトを初期化する。
        /// </summary>
        /// <param name="value">値。</param>
        public Value(Int32 value) { _value = value; }

        /// <summary>
        /// 指定した値から Value オブジェクトを初期化する。
        /// </summary>
        /// <param name="value">値。</param>
        public Value(Single value) { _value = value; }

        /// <summary>
        /// 指定した値から Value オブジェクトを初期化する。
        /// </summary>
        /// <param name="value">値。</param>
        public Value(String value) { _value = value; }

        /// <summary>
        /// 指定した値から Value オブジェクトを初期化する。
        /// </summary>
        /// <param name="value">値。</param>
        public Value(IEnumerable<Byte> value) { _value = value.ToArray(); }

        /// <summary>
        /// 格納されている値の型を取得する。
        /// </summary>
        /// <returns>格納されている値の型。</returns>
        public Type GetValueType() { return _value?.GetType(); }

        /// <summary>
        /// 空かどうかを取得する。
        /// <para><see cref="Empty"/>、またはその他の初期化により保持している値が null である場合は空であると判定する。
        /// それ以外は空ではない。</para>
        /// </summary>
        /// <returns>空かどうか。true の場合は空、false の場合は空ではない。</returns>
        public bool IsNull()
        {
            // The default constructor yields null here, and so does a null string passed to the
            // String constructor, which stores its argument as is. ToString and GetHashCode call
            // into the stored object, so callers check this before using them.
            return _value == null;
        }

        /// <summary>
        /// 値を <see cref="System.Int32"/> 型に変換して取得する。
        /// </summary>
        /// <returns>変換完了した <see cref="System.Int32"/> 。</returns>
        public Int32? AsInteger() { return _value as Int32?; }

        /// <summary>
        /// 値を <see cref="System.Single"/> 型に変換して取得する。
        /// </summary>
        /// <returns>変換完了した <see cref="System.Single"/> 。</returns>
        public Single? AsFloat() { return _value as Single?; }

        /// <summary>
        /// 値を <see cref="System.String"/> 型に変換して取得する。
        /// </summary>
        /// <returns>変換完了した <see cref="System.String"/> 。</returns>
        public String AsString() { return _value as String; }

        /// <summary>
        /// 値を <see cref="System.Byte"/> の配列型に変換して取得する。
        /// </summary>
        /// <returns>変換完了した <see cref="System.Byte"/> の配列。</returns>
        public Byte[] AsBytes() { return _value as Byte[]; }

        /// <summary>
        /// 値を <see cref="System.String"/> 型に変換した結果を取得する。
        /// </summary>
        /// <returns>変換完了した <see cref="System.String"/>。</returns>
        public override String ToString() { return _value.ToString(); }

        /// <summary>
        /// 指定したオブジェクトが、現在のオブジェクトと等しいかどうかを判断する。
        /// </summary>
        /// <param name="obj">現在のオブジェクトと比較するオブジェクト。</param>
        /// <returns>true: 指定したオブジェクトが現在のオブジェクトと等しい。false: 指定したオブジェクトが現在のオブジェクトと等しくない。</returns>
        public override Boolean Equals(Object obj) { return this.Equals(obj as Value); }

        /// <summary>
        /// 指定したオブジェクトが、現在のオブジェクトと等しいかどうかを判断する。
        /// </summary>
        /// <param name="value">現在のオブジェクトと比較する <see cref="Value"/> 型のオブジェクト。</param>
        /// <returns>true: 指定したオブジェクトが現在のオブジェクトと等しい。false: 指定したオブジェクトが現在のオブジェクトと等しくない。</returns>
        public Boolean Equals(Value value) { return this == value; }

        /// <summary>
        /// ハッシュ関数として機能する。
        /// </summary>
        /// <returns>インスタンスのハッシュ値として使われる数値 (ハッシュ コード) が返す。</returns>
        public override Int32 GetHashCode() { return _value.GetHashCode(); }

        /// <summary>
        /// 指定した Value オブジェクトが等しいかどうかを判定する。
        /// </summary>
        /// <param name="v1">判定する <see cref="Value"/> 型のオブジェクト。</param>
        /// <param name="v2">判定する <see cref="Value"/> 型のオブジェクト。</param>
        /// <returns>true: 指定したオブジェクトが等しい。false: 指定したオブジェクトが等しくない。</returns>
        public static Boolean operator ==(Value v1, Value v2)
        {
            // Covers both the same instance and two null operands, which also makes Empty == Empty
            // true.
            if (Object.ReferenceEquals(v1, v2)) { return true; }

            // The casts to Object make these null tests compare references, instead of calling
            // this operator again and recursing without end.
            if ((Object)v1 == null || (Object)v2 == null) { return false; }

            // GetValueType returns null for an empty value, so an empty value never equals a
            // filled one, and an Int32 7 never equals a Single 7.
            var type = v1.GetValueType();
            if (type != v2.GetValueType()) { return false; }

            // Each branch uses that type's own ==, so a Single NaN never equals itself, and
            // strings compare by content and case.
            if (type == typeof(Int32)) { return v1.AsInteger() == v2.AsInteger(); }
            if (type == typeof(Single)) { return v1.AsFloat() == v2.AsFloat(); }
            if (type == typeof(String)) { return v1.AsString() == v2.AsString(); }
            // Reached when both values hold byte arrays. The arrays must have the same length and
            // the same bytes in the same order, so {1,2} differs from {2,1}.
            return v1.AsBytes().SequenceEqual(v2.AsBytes());
        }

        /// <summary>
        /// 指定した Value オブジェクトが等しくないかどうかを判定する。
        /// </summary>
        /// <param name="v1">判定する <see cref="Value"/> 型のオブジェクト。</param>
        /// <param name="v2">判定する <see cref="Value"/> 型のオブジェクト。</param>
        /// <returns>true: 指定したオブジェクトが等しくない。false: 指定したオブジェクトが等しい。</returns>
        public static Boolean operator !=(Value v1, Value v2) { return !(v1 == v2); }

        /// <summary>
        /// 指定した <see cref="System.Int32"/> 値を
        /// <see cref="Value"/> インスタンスに型変換する。
        /// </summary>
        /// <param name="value">型変換する値。</param>
        /// <returns>型変換後の <see cref="Value"/> インスタンス。</returns>
        public static implicit operator Value(Int32 value) { return new Value(value); }

        /// <summary>
        /// 指定した <see cref="System.Single"/> 値を
        /// <see cref="Value"/> インスタンスに型変換する。
        /// </summary>
        /// <param name="value">型変換する値。</param>
        /// <returns>型変換後の <see cref="Value"/> インスタンス。</returns>
        public static implicit operator Value(Single value) { return new Value(value); }

        /// <summary>
        /// 指定した <see cref="System.String"/> 値を
        /// <see cref="Value"/> インスタンスに型変換する。
        /// </summary>
        /// <param name="value">型変換する値。</param>
        /// <returns>型変換後の <see cref="Value"/> インスタンス。</returns>
        public static implicit operator Value(String value) { return new Value(value); }

        /// <summary>
        /// 指定した <see cref="System.Byte"/> の 配列値を
        /// <see cref="Value"/> インスタンスに型変換する。
        /// </summary>
        /// <param name="value">型変換する値。</param>
        /// <returns>型変換後の <see cref="Value"/> インスタンス。</returns>
        public static implicit operator Value(Byte[] value) { return new Value(value); }

        /// <summary>
        /// 指定した <see cref="System.Byte"/> のリスト値を
        /// <see cref="Value"/> インスタンスに型変換する。
        /// </summary>
        /// <param name="value">型変換する値。</param>
        /// <returns>型変換後の <see cref="Value"/> インスタンス。</returns>
        public static implicit operator Value(List<Byte> value) { return new Value(value); }
    }
}
