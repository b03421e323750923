/// <summary>
/// How ResourceManager loads: at once (the handle is ready on return) or in the background (poll
/// the handle's IsReady).
/// </summary>
public enum ResourceLoadMode
{
	Immediate,
	Async,
}
