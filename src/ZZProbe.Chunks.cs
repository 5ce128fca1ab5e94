namespace Assets.Scripts.Environment.Map { public class ChunkObject { public string GetProperty(string n){return null;} public bool TryGetProperty(string n, out string v){v=null;return false;} } public class Chunk{} }
namespace Assets.Scripts.Environment.Map.Chunks { public class ChunkLoader { public static ChunkLoader Instance; public bool RenderEmptyChunks; } }
