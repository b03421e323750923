/*
 * Delegates that turn an input into an object, or a TJson into a TValue.
 */
namespace LitJson {
	internal delegate object ImporterFunc (object input);
	public delegate TValue ImporterFunc<TJson,TValue> (TJson input);
}
