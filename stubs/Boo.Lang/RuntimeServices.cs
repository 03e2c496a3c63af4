// Plain stand-in for Boo.Lang (the Boo language runtime that Unity's JavaScript compiled against):
// the one call that SoundManagerJS makes.
namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        public static string op_Addition(string lhs, string rhs) { return lhs + rhs; }
    }
}
