// Stand-in for two libraries the scripts import but never use (a tweening library and an OBJ loader): their namespaces only.
namespace DG.Tweening
{
}

namespace ObjUnity3D
{
}
