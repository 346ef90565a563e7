using System.Collections.Generic;

namespace DeviceSettingsTool.App.Models.Configurations.Capability
{
	/// <summary>
	/// モデルの機能定義
	/// </summary>
	public class Capabilities
	{
		/// <summary>
		/// 機能一覧
		/// </summary>
		public IList<Feature> Features { get; set; }

		/// <summary>
		/// パラメータのうち、文字列で定義されるパラメータ一覧
		/// </summary>
		public IList<StringParameter> StringParameters { get; set; }

		/// <summary>
		/// パラメータのうち、数値で定義されるパラメータ一覧
		/// </summary>
		public IList<IntegerParameter> IntegerParameters { get; set; }

		/// <summary>
		/// パラメータのうち、小数点付き数値で定義されるパラメータ一覧
		/// </summary>
		public IList<FloatParameter> FloatParameter { get; set; }

		/// <summary>
		/// パラメータのうち、日時で定義されるパラメータ一覧
		/// </summary>
		public IList<DateTimeParameter> DateTimeParameter { get; set; }

		/// <summary>
		/// パラメータのうち、Unsupportedの組み合わせ一覧
		/// </summary>
		public IList<InvalidCombination> InvalidCombinations { get; set; }

		/// <summary>
		/// パラメータのうち、依存性のある設定一覧
		/// </summary>
		public IList<Dependency> Dependencies { get; set; }

		/// <summary>
		/// ファイル種別のパラメータ一覧
		/// </summary>
		public IList<FileType> FileTypes { get; set; }

		/// <summary>
		/// チェックボックスリストで定義されるパラメータ一覧
		/// </summary>
		public IList<CheckBoxListParameter> CheckBoxListParameters { get; set; }

		/// <summary>
		/// パスワード情報で定義されるパラメータ一覧
		/// </summary>
		public IList<PasswordParameter> PasswordParameters { get; set; }

		/// <summary>
		/// モデルにより変化するアプリケーションの機能
		/// </summary>
		public IList<Functionality> Functionalities { get; set; }

		/// <summary>
		/// 複数コンボボックスで定義されるパラメータ一覧
		/// </summary>
		public IList<ComboBoxWithDateTimeParameter> ComboBoxWithDateTimeParameters { get; set; }
	}

	/// <summary>
	/// チェックボックスリストで定義されるパラメータのデータ定義
	/// </summary>
	public class CheckBoxListParameter
	{
		/// <summary>
		/// パラメータ名
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// 指定可能なオプション
		/// </summary>
		public IList<string> Options { get; set; }
	}

	/// <summary>
	/// 複数コンボボックスで定義されるパラメータのデータ定義
	/// </summary>
	public class ComboBoxWithDateTimeParameter
	{
		/// <summary>
		/// パラメータ名
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// コンボボックス1の名称
		/// </summary>
		public string Combo1Name { get; set; }

		/// <summary>
		/// コンボボックス1のデフォルト値
		/// </summary>
		public string Combo1Default { get; set; }

		/// <summary>
		/// コンボボックス1に表示する規定値
		/// </summary>
		public IList<string> Combo1Options { get; set; }

		/// <summary>
		/// コンボボックス1が選択された場合の関連パラメータの内部値
		/// </summary>
		public string Combo2Name { get; set; }

		/// <summary>
		/// コンボボックス2のデフォルト値
		/// </summary>
		public string Combo2Default { get; set; }

		/// <summary>
		/// コンボボックス2に表示する規定値
		/// </summary>
		public IList<string> Combo2Options { get; set; }

		/// <summary>
		/// コンボボックス2が選択された場合の関連パラメータの内部値
		/// </summary>
		public string Combo3Name { get; set; }

		/// <summary>
		/// コンボボックス3のデフォルト値
		/// </summary>
		public string Combo3Default { get; set; }

		/// <summary>
		/// コンボボックス3に表示する規定値
		/// </summary>
		public IList<string> Combo3Options { get; set; }

		/// <summary>
		/// 日時選択コンポーネントが選択された場合の関連パラメータの内部値
		/// </summary>
		public string DateTimeName { get; set; }
	}

	/// <summary>
	/// 日時で定義されるパラメータのデータ定義
	/// </summary>
	public class DateTimeParameter
	{
		/// <summary>
		/// パラメータ名
		/// </summary>
		public string Name { get; set; }
	}

	/// <summary>
	/// 依存性のある設定
	/// </summary>
	public class Dependency
	{
		/// <summary>
		/// パラメータ名
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// パラメータが依存するパラメータ
		/// </summary>
		public FeatureOptionPair DependsOn { get; set; }
	}

	/// <summary>
	/// 機能で定義する機能とオプションの組み合わせ
	/// </summary>
	public class Feature
	{
		/// <summary>
		/// 機能名
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// デフォルト値
		/// </summary>
		public string Default { get; set; }

		/// <summary>
		/// 指定可能なオプション
		/// </summary>
		public IList<string> Options { get; set; }

		/// <summary>
		/// Unsupportedの場合に発生するエラーと置き換えをしたい場合に指定するオプション
		/// </summary>
		public string MessageOption { get; set; }
	}

	/// <summary>
	/// 機能とオプションの組み合わせ
	/// </summary>
	public class FeatureOptionPair
	{
		/// <summary>
		/// 機能名
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// オプション
		/// </summary>
		public string Option { get; set; }
	}

	/// <summary>
	/// ファイル選択型パラメータに表示させるファイルの種類を定義
	/// </summary>
	public class FileType
	{
		/// <summary>
		/// パラメータ名
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// 指定可オプション
		/// </summary>
		public IList<string> Options { get; set; }
	}

	/// <summary>
	/// 小数点付き数値で定義されるパラメータのデータ定義
	/// </summary>
	public class FloatParameter
	{
		/// <summary>
		/// パラメータ名
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// サブパラメータ
		/// </summary>
		public string SubName { get; set; }

		/// <summary>
		/// デフォルト値
		/// </summary>
		public float Default { get; set; }

		/// <summary>
		/// 最小値
		/// </summary>
		public float Minimum { get; set; }

		/// <summary>
		/// 最大値
		/// </summary>
		public float Maximum { get; set; }

		/// <summary>
		/// 実行時に解像度確認が取れなかった場合に使用する最小ドット値
		/// </summary>
		public int MinimumDot { get; set; }

		/// <summary>
		/// 実行時に解像度確認が取れなかった場合に使用する最大ドット値
		/// </summary>
		public int MaximumDot { get; set; }

		/// <summary>
		/// 小数点以下１桁目をインクリメント/デクリメントすることができるステップ値(mm)
		/// </summary>
		public float StepMm { get; set; }

		/// <summary>
		/// 小数点以下１桁目をインクリメント/デクリメントすることができるステップ値(inch)
		/// </summary>
		public float StepInch { get; set; }

		/// <summary>
		/// 最大桁数
		/// </summary>
		public int MaxLength { get; set; }

		/// <summary>
		/// 単位
		/// </summary>
		public string Unit { get; set; }
	}

	/// <summary>
	/// モデルにより変化するアプリケーションの機能
	/// </summary>
	public class Functionality
	{
		/// <summary>
		/// 機能名
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// 指定可能なオプション
		/// </summary>
		public IList<string> Options { get; set; }

		/// <summary>
		/// プリンタ情報に見る情報を持たない場合の確認オプション
		/// </summary>
		public IList<string> CheckPrinterInfoOptions { get; set; }
	}

	/// <summary>
	/// 数値で定義されるパラメータのデータ定義
	/// </summary>
	public class IntegerParameter
	{
		/// <summary>
		/// パラメータ名
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// デフォルト値
		/// </summary>
		public int Default { get; set; }

		/// <summary>
		/// 最小値
		/// </summary>
		public int Minimum { get; set; }

		/// <summary>
		/// 最大値
		/// </summary>
		public int Maximum { get; set; }

		/// <summary>
		/// NumericUpDown用のStep値
		/// </summary>
		public int Step { get; set; }

		/// <summary>
		/// 最大桁数
		/// </summary>
		public int MaxLength { get; set; }

		/// <summary>
		/// 単位
		/// </summary>
		public string Unit { get; set; }
	}

	/// <summary>
	/// パラメータのうち、Unsupportedの組み合わせで定義するデータ定義
	/// </summary>
	public class InvalidCombination
	{
		/// <summary>
		/// Unsupportedとなる機能・オプションの組み合わせ
		/// </summary>
		public IList<FeatureOptionPair> Entries { get; set; }
	}

	/// <summary>
	/// パスワード情報を要求するパラメータのデータ定義
	/// </summary>
	public class PasswordParameter
	{
		/// <summary>
		/// 呼び出し元から渡される内部移行用文字列
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// 初期値
		/// </summary>
		public string Default { get; set; }

		/// <summary>
		/// 最大桁数
		/// </summary>
		public int MaxLength { get; set; }

		/// <summary>
		/// 選択時に非活性化&選択解除されるパラメータの名称
		/// </summary>
		public string DisableOption { get; set; }
	}

	/// <summary>
	/// 文字列で定義されるパラメータのデータ定義
	/// </summary>
	public class StringParameter
	{
		/// <summary>
		/// パラメータ名
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// デフォルト値
		/// </summary>
		public string Default { get; set; }

		/// <summary>
		/// 最小値
		/// </summary>
		public int Minimum { get; set; }

		/// <summary>
		/// 最大値
		/// </summary>
		public int Maximum { get; set; }
	}
}
