namespace RaltaDor.IceNet.CoreImpl.Base;
using RaltaDor.IceNet.Core.Xml;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// The numeric values are given explicitly, so reordering the members does not change them.
/// </summary>
public enum ModelItemType
{
    ObjType = 0,
    AttrType = 1,
    RelType = 2,
}

/// <summary>
/// IModelUpdateAnalyzer は、BPS2.0モデル整合性解析器の、インターフェイスを定義します。
/// </summary>
public interface IModelUpdateAnalyzer
{
    /// <summary>
    /// 新旧のモデル変更を解析するモデル要素を指定します。
    /// 同じMainTypeKeyがあれば、新のモデル定義で上書きされます
    /// </summary>
    void SetModelRootElements(ICollection<XmlElement> cnModelRootElements);

    /// <summary>
    /// 指定modelItemTypeのMainTypeNameに分類される要素のMainTypeAnalysisKeyのリストを取得します。
    /// </summary>
    ICollection<MainTypeAnalysisKey> GetMainTypeAnalysisKeys(ModelItemType modelItemType);

    /// <summary>
    /// 指定modelItemType, packageName, mainTypeNameから解析結果をModelUpdateAnalysisResultで返します。
    /// </summary>
    ModelUpdateAnalysisResult GetAnalysisResult(ModelItemType modelItemType, string packageName, string mainTypeName);

    /// <summary>
    /// 指定modelItemType, packageName, mainTypeNameからMainTypeAnalysisKeyクラスを取得します。
    /// </summary>
    MainTypeAnalysisKey GetMainTypeAnalysisKey(ModelItemType modelItemType, string packageName, string mainTypeName);

    /// <summary>
    /// 指定されたパッケージ・メインタイプ名の、BPS.xmlフォーマットモデルXmlElement要素を、Newモデルから取得します。
    /// そのModelItemがない場合はnullを返します。
    /// </summary>
    XmlElement GetNewModelElement(ModelItemType modelItemType, string packageName, string mainTypeName);

    /// <summary>
    /// 指定されたパッケージ・メインタイプ名の、BPS.xmlフォーマットモデルXmlElement要素を、Oldモデルから取得します。
    /// そのModelItemがない場合はnullを返します。
    /// </summary>
    XmlElement GetOldModelElement(ModelItemType modelItemType, string packageName, string mainTypeName);

    /// <summary>
    /// 指定modelItemType, packageName, mainTypeNameからMainTypeAnalysisKeyクラスを取得します。
    /// </summary>
    MainTypeAnalysisKey FindMainTypeAnalysisKey(ModelItemType modelItemType, string packageName, string mainTypeName);

    /// <summary>
    /// オブジェクトタイプとオブジェクトタイプ属性のキー情報を指定して、対象オブジェクトタイプ属性モデル要素が存在するかどうかを取得します。
    /// 属性定義がEmbeddedオブジェクトの場合、ターゲットオブジェクトはEmbededオブジェクトで
    /// objTypeName=EmbededObject, attrDefName=EmbeddedObject.UniqueId で検索します。
    /// </summary>
    bool HasAttributeDefinition(string objTypeName, string attrDefName);

    /// <summary>
    /// オブジェクトタイプとオブジェクトタイプ属性のキーを指定して、対象オブジェクトタイプ属性モデル要素のMainTypeAnalysisKeyを取得します。
    /// このオブジェクトタイプ属性が存在しない場合はnullを返します。
    /// 属性定義がEmbeddedオブジェクトの場合、ターゲットオブジェクトはEmbededオブジェクトで
    /// objTypeName=EmbededObject, attrDefName=EmbeddedObject.UniqueId で検索します。
    /// </summary>
    MainTypeAnalysisKey GetAttributeDefinitionKey(string objTypeName, string attrDefName);

    /// <summary>
    /// オブジェクトタイプとオブジェクトタイプ属性のキー情報を指定して、対象オブジェクトタイプ属性モデル要素を取得します。
    /// このオブジェクトタイプ属性が存在しない場合はnullを返します。
    /// 属性定義がEmbeddedオブジェクトの場合、ターゲットオブジェクトはEmbededオブジェクトで
    /// objTypeName=EmbededObject, attrDefName=EmbeddedObject.UniqueId で検索します。
    /// </summary>
    XmlElement GetAttributeDefinitionElement(string objTypeName, string attrDefName);

    /// <summary>
    /// オブジェクトタイプとオブジェクトタイプ属性のキー情報を指定して、対象オブジェクトタイプ属性モデル要素が存在するかどうかを取得します。
    /// 属性定義がEmbeddedオブジェクトの場合、ターゲットオブジェクトはEmbededオブジェクトで
    /// objTypeName=EmbededObject, attrDefName=EmbeddedObject.UniqueId で検索します。
    /// </summary>
    bool ContainsAttributeDefinition(string objTypeName, string attrDefName);

    /// <summary>
    /// オブジェクトタイプとオブジェクトタイプ属性のキー情報を指定して、対象オブジェクトタイプ属性モデル要素のMainTypeAnalysisKeyを取得します。
    /// 属性定義がEmbeddedオブジェクトの場合、ターゲットオブジェクトはEmbededオブジェクトで
    /// objTypeName=EmbededObject, attrDefName=EmbeddedObject.UniqueId で検索します。
    /// </summary>
    MainTypeAnalysisKey FindAttributeDefinitionKey(string objTypeTargetName, string attrDefName);

    /// <summary>
    /// この解析器の動作を詳細ログにするかどうかを設定または取得します。
    /// 詳細モードでログ出力する場合は、trueを設定します。
    /// </summary>
    bool VerboseLogging { get; set; }

    /// <summary>
    /// 詳細モードでログ出力と、解析詳細ログ出力が監視する状態かどうかを返します。
    /// </summary>
    bool IsVerboseLoggingActive { get; }

    /// <summary>
    /// この解析器に追加しているモデルのModelVersionのリストを返します。
    /// </summary>
    ICollection<string> ModelVersions { get; }

    /// <summary>
    /// この解析器に追加しているモデルUniqueKeyのリストを返します。
    /// </summary>
    ICollection<XmlElement> UniqueKeys { get; }

    /// <summary>
    /// この解析器に・実行側モデルを追加しているかどうかを、取得します。
    /// 実行側モデルを指定する場合、trueを設定します。※実行側モデルはUniqueKeyを持ちません。
    /// </summary>
    bool HasRuntimeModel { get; set; }

    /// <summary>
    /// BPS-2.0.xmlモデル解析して、エレメントのモデル整合性解析の詳細を出力するかどうかを設定または取得します。
    /// </summary>
    bool OutputAnalysisDetails { get; set; }

    /// <summary>
    /// 新旧のUniqueKeyが同じ場合に、新をトラストしない場合に、true。
    /// </summary>
    bool DistrustSameUniqueKey { get; set; }
}
