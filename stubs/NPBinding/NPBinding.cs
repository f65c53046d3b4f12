// Stand-in for the native plug-in's names (NPBinding.NativeDialog, namespaces Common and Commons): only named by using directives.
public class NPBinding
{
	public class NativeDialog { }
}

namespace Common
{
	public class Placeholder { }
}

namespace Commons
{
	public class Placeholder { }
}
