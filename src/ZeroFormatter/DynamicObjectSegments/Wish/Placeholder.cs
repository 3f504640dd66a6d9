// PLACEHOLDER: replaced by the generated serializer classes.
namespace ZeroFormatter.DynamicObjectSegments.Wish
{
    public class AnimalEventObjectSegment<TTypeResolver> : global::Wish.AnimalEvent where TTypeResolver : global::ZeroFormatter.Formatters.ITypeResolver, new()
    {
        public AnimalEventObjectSegment(global::ZeroFormatter.DirtyTracker dirtyTracker, System.ArraySegment<byte> originalBytes) { throw new System.NotImplementedException(); }
        public static int SerializeFromFormatter(ref byte[] bytes, int offset, global::Wish.AnimalEvent value) { throw new System.NotImplementedException(); }
    }
    public class ChestDataObjectSegment<TTypeResolver> : global::Wish.ChestData where TTypeResolver : global::ZeroFormatter.Formatters.ITypeResolver, new()
    {
        public ChestDataObjectSegment(global::ZeroFormatter.DirtyTracker dirtyTracker, System.ArraySegment<byte> originalBytes) { throw new System.NotImplementedException(); }
        public static int SerializeFromFormatter(ref byte[] bytes, int offset, global::Wish.ChestData value) { throw new System.NotImplementedException(); }
    }
    public class CraftingTableDataObjectSegment<TTypeResolver> : global::Wish.CraftingTableData where TTypeResolver : global::ZeroFormatter.Formatters.ITypeResolver, new()
    {
        public CraftingTableDataObjectSegment(global::ZeroFormatter.DirtyTracker dirtyTracker, System.ArraySegment<byte> originalBytes) { throw new System.NotImplementedException(); }
        public static int SerializeFromFormatter(ref byte[] bytes, int offset, global::Wish.CraftingTableData value) { throw new System.NotImplementedException(); }
    }
    public class CropSaveDataObjectSegment<TTypeResolver> : global::Wish.CropSaveData where TTypeResolver : global::ZeroFormatter.Formatters.ITypeResolver, new()
    {
        public CropSaveDataObjectSegment(global::ZeroFormatter.DirtyTracker dirtyTracker, System.ArraySegment<byte> originalBytes) { throw new System.NotImplementedException(); }
        public static int SerializeFromFormatter(ref byte[] bytes, int offset, global::Wish.CropSaveData value) { throw new System.NotImplementedException(); }
    }
    public class GameSaveDataObjectSegment<TTypeResolver> : global::Wish.GameSaveData where TTypeResolver : global::ZeroFormatter.Formatters.ITypeResolver, new()
    {
        public GameSaveDataObjectSegment(global::ZeroFormatter.DirtyTracker dirtyTracker, System.ArraySegment<byte> originalBytes) { throw new System.NotImplementedException(); }
        public static int SerializeFromFormatter(ref byte[] bytes, int offset, global::Wish.GameSaveData value) { throw new System.NotImplementedException(); }
    }
    public class ItemAmountObjectSegment<TTypeResolver> : global::Wish.ItemAmount where TTypeResolver : global::ZeroFormatter.Formatters.ITypeResolver, new()
    {
        public ItemAmountObjectSegment(global::ZeroFormatter.DirtyTracker dirtyTracker, System.ArraySegment<byte> originalBytes) { throw new System.NotImplementedException(); }
        public static int SerializeFromFormatter(ref byte[] bytes, int offset, global::Wish.ItemAmount value) { throw new System.NotImplementedException(); }
    }
    public class ItemCraftInfoObjectSegment<TTypeResolver> : global::Wish.ItemCraftInfo where TTypeResolver : global::ZeroFormatter.Formatters.ITypeResolver, new()
    {
        public ItemCraftInfoObjectSegment(global::ZeroFormatter.DirtyTracker dirtyTracker, System.ArraySegment<byte> originalBytes) { throw new System.NotImplementedException(); }
        public static int SerializeFromFormatter(ref byte[] bytes, int offset, global::Wish.ItemCraftInfo value) { throw new System.NotImplementedException(); }
    }
    public class ItemRecipeInputObjectSegment<TTypeResolver> : global::Wish.ItemRecipeInput where TTypeResolver : global::ZeroFormatter.Formatters.ITypeResolver, new()
    {
        public ItemRecipeInputObjectSegment(global::ZeroFormatter.DirtyTracker dirtyTracker, System.ArraySegment<byte> originalBytes) { throw new System.NotImplementedException(); }
        public static int SerializeFromFormatter(ref byte[] bytes, int offset, global::Wish.ItemRecipeInput value) { throw new System.NotImplementedException(); }
    }
    public class RecordPlayerDataObjectSegment<TTypeResolver> : global::Wish.RecordPlayerData where TTypeResolver : global::ZeroFormatter.Formatters.ITypeResolver, new()
    {
        public RecordPlayerDataObjectSegment(global::ZeroFormatter.DirtyTracker dirtyTracker, System.ArraySegment<byte> originalBytes) { throw new System.NotImplementedException(); }
        public static int SerializeFromFormatter(ref byte[] bytes, int offset, global::Wish.RecordPlayerData value) { throw new System.NotImplementedException(); }
    }
    public class TreeDataObjectSegment<TTypeResolver> : global::Wish.TreeData where TTypeResolver : global::ZeroFormatter.Formatters.ITypeResolver, new()
    {
        public TreeDataObjectSegment(global::ZeroFormatter.DirtyTracker dirtyTracker, System.ArraySegment<byte> originalBytes) { throw new System.NotImplementedException(); }
        public static int SerializeFromFormatter(ref byte[] bytes, int offset, global::Wish.TreeData value) { throw new System.NotImplementedException(); }
    }
    public class TreeSaveDataObjectSegment<TTypeResolver> : global::Wish.TreeSaveData where TTypeResolver : global::ZeroFormatter.Formatters.ITypeResolver, new()
    {
        public TreeSaveDataObjectSegment(global::ZeroFormatter.DirtyTracker dirtyTracker, System.ArraySegment<byte> originalBytes) { throw new System.NotImplementedException(); }
        public static int SerializeFromFormatter(ref byte[] bytes, int offset, global::Wish.TreeSaveData value) { throw new System.NotImplementedException(); }
    }
    public class UserSettingsObjectSegment<TTypeResolver> : global::Wish.UserSettings where TTypeResolver : global::ZeroFormatter.Formatters.ITypeResolver, new()
    {
        public UserSettingsObjectSegment(global::ZeroFormatter.DirtyTracker dirtyTracker, System.ArraySegment<byte> originalBytes) { throw new System.NotImplementedException(); }
        public static int SerializeFromFormatter(ref byte[] bytes, int offset, global::Wish.UserSettings value) { throw new System.NotImplementedException(); }
    }
    public class WorldDataObjectSegment<TTypeResolver> : global::Wish.WorldData where TTypeResolver : global::ZeroFormatter.Formatters.ITypeResolver, new()
    {
        public WorldDataObjectSegment(global::ZeroFormatter.DirtyTracker dirtyTracker, System.ArraySegment<byte> originalBytes) { throw new System.NotImplementedException(); }
        public static int SerializeFromFormatter(ref byte[] bytes, int offset, global::Wish.WorldData value) { throw new System.NotImplementedException(); }
    }
    public class FishItemFormatter<TTypeResolver> : global::ZeroFormatter.Formatters.Formatter<TTypeResolver, global::Wish.FishItem> where TTypeResolver : global::ZeroFormatter.Formatters.ITypeResolver, new()
    {
        public override int? GetLength() { throw new System.NotImplementedException(); }
        public override int Serialize(ref byte[] bytes, int offset, global::Wish.FishItem value) { throw new System.NotImplementedException(); }
        public override global::Wish.FishItem Deserialize(ref byte[] bytes, int offset, global::ZeroFormatter.DirtyTracker tracker, out int byteSize) { throw new System.NotImplementedException(); }
    }
    public class CropItemFormatter<TTypeResolver> : global::ZeroFormatter.Formatters.Formatter<TTypeResolver, global::Wish.CropItem> where TTypeResolver : global::ZeroFormatter.Formatters.ITypeResolver, new()
    {
        public override int? GetLength() { throw new System.NotImplementedException(); }
        public override int Serialize(ref byte[] bytes, int offset, global::Wish.CropItem value) { throw new System.NotImplementedException(); }
        public override global::Wish.CropItem Deserialize(ref byte[] bytes, int offset, global::ZeroFormatter.DirtyTracker tracker, out int byteSize) { throw new System.NotImplementedException(); }
    }
    public class WateringCanItemFormatter<TTypeResolver> : global::ZeroFormatter.Formatters.Formatter<TTypeResolver, global::Wish.WateringCanItem> where TTypeResolver : global::ZeroFormatter.Formatters.ITypeResolver, new()
    {
        public override int? GetLength() { throw new System.NotImplementedException(); }
        public override int Serialize(ref byte[] bytes, int offset, global::Wish.WateringCanItem value) { throw new System.NotImplementedException(); }
        public override global::Wish.WateringCanItem Deserialize(ref byte[] bytes, int offset, global::ZeroFormatter.DirtyTracker tracker, out int byteSize) { throw new System.NotImplementedException(); }
    }
    public class AnimalPositionDataFormatter<TTypeResolver> : global::ZeroFormatter.Formatters.Formatter<TTypeResolver, global::Wish.AnimalPositionData> where TTypeResolver : global::ZeroFormatter.Formatters.ITypeResolver, new()
    {
        public override int? GetLength() { throw new System.NotImplementedException(); }
        public override int Serialize(ref byte[] bytes, int offset, global::Wish.AnimalPositionData value) { throw new System.NotImplementedException(); }
        public override global::Wish.AnimalPositionData Deserialize(ref byte[] bytes, int offset, global::ZeroFormatter.DirtyTracker tracker, out int byteSize) { throw new System.NotImplementedException(); }
    }
    public class AnimalItemFormatter<TTypeResolver> : global::ZeroFormatter.Formatters.Formatter<TTypeResolver, global::Wish.AnimalItem> where TTypeResolver : global::ZeroFormatter.Formatters.ITypeResolver, new()
    {
        public override int? GetLength() { throw new System.NotImplementedException(); }
        public override int Serialize(ref byte[] bytes, int offset, global::Wish.AnimalItem value) { throw new System.NotImplementedException(); }
        public override global::Wish.AnimalItem Deserialize(ref byte[] bytes, int offset, global::ZeroFormatter.DirtyTracker tracker, out int byteSize) { throw new System.NotImplementedException(); }
    }
    public class PetPositionDataFormatter<TTypeResolver> : global::ZeroFormatter.Formatters.Formatter<TTypeResolver, global::Wish.PetPositionData> where TTypeResolver : global::ZeroFormatter.Formatters.ITypeResolver, new()
    {
        public override int? GetLength() { throw new System.NotImplementedException(); }
        public override int Serialize(ref byte[] bytes, int offset, global::Wish.PetPositionData value) { throw new System.NotImplementedException(); }
        public override global::Wish.PetPositionData Deserialize(ref byte[] bytes, int offset, global::ZeroFormatter.DirtyTracker tracker, out int byteSize) { throw new System.NotImplementedException(); }
    }
    public class ItemFormatter<TTypeResolver> : global::ZeroFormatter.Formatters.Formatter<TTypeResolver, global::Wish.Item> where TTypeResolver : global::ZeroFormatter.Formatters.ITypeResolver, new()
    {
        public override int? GetLength() { throw new System.NotImplementedException(); }
        public override int Serialize(ref byte[] bytes, int offset, global::Wish.Item value) { throw new System.NotImplementedException(); }
        public override global::Wish.Item Deserialize(ref byte[] bytes, int offset, global::ZeroFormatter.DirtyTracker tracker, out int byteSize) { throw new System.NotImplementedException(); }
    }
}
