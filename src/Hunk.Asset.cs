/// <summary>
/// The asset framework's namespace, which PreLoadingAssetBundleDataBase imports; the framework
/// types that the files name (HunkAssetRes, AssetObj, the loaders) are in the global namespace.
/// </summary>
namespace Hunk.Asset
{
}
