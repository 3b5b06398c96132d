/*
 * A marker attribute for classes that carries no data.
 */
using System;

[AttributeUsage(AttributeTargets.Class)]
public class SerializeWithLevelAttribute : Attribute {

	public SerializeWithLevelAttribute() {

	}
	
}
