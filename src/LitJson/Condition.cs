/*
 * Names the positions a JSON reader or writer can be in, from arrays to values.
 */
namespace LitJson {
	internal enum Condition {
		InArray,
		InObject,
		NotAProperty,
		Property,
		Value
	}
}
