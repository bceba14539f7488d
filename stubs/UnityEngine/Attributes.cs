// Stand-in for Unity's script attributes (AddComponentMenu, ExecuteInEditMode).
using System;

namespace UnityEngine
{
	[AttributeUsage( AttributeTargets.Class )]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu( string menuName ) {}
	}

	[AttributeUsage( AttributeTargets.Class )]
	public sealed class ExecuteInEditMode : Attribute {}
}
