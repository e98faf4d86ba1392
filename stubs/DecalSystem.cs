// Stand-in for the decal package, of which GameLogic names only the namespace.
namespace DecalSystem { }
