/*
 * Builds an in-memory tree of JSON objects, arrays and key-value leaves, and writes it out as
 * tab-indented JSON text. Each tree begins at a root made by CreateRootNode or CreateRootArray at
 * depth 0. Children are created or attached through the Object methods or through the string and
 * int indexers of Node and Array, and every attach shifts the child subtree so it sits one level
 * below its parent. ToString on a node or array walks the children recursively, using Depth for
 * indentation and ParentType to decide whether a key is printed. The two static flags are shared
 * by every tree.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System;

//
// This is a small JSON serialization tool that can generate JSON.
//
// JSONify - a JSON formatter

// Receive an instance of JSONify: 
// JSONify.Node js = JSONify.CreateRootNode();
//	-	creates a new root node
//
// js["foo"] = 12;
//	-	This will add the key value pair "foo":12 to the root node. The object type of 12 will
//		match the .NET system. In this particular case it will be integer. Both the key and the value
//		can be anything you want, as long as the ToString() command returns a valid value.
//
// js["bar"] = JSONify.CreateRootArray();
//	-	This will create a new JSON array and add it to the root node.

namespace Belvovo
{
	public class JSONify
	{
		public enum JSONType
		{
			Node,
			Array,
			KeyValue
		}
		
		// Print a newline after each element
		public static bool DoPrettyPrint = true;
		
		// Print a newline after each curly brace
		public static bool DoBracketStartReturn = true;
		
		// Base class; Node and array inherit from this
		public class Object
		{
			// The hierachy of this node;
			protected List< Object > Children;

			// Is this a string value?
			private bool ValueIsString;
			
			/// <summary>
			/// Type of the container this element was attached to. ProcessToString prints a key
			/// only when it is not Array, and it indents the opening bracket of a node or array
			/// that sits inside an array.
			/// </summary>
			protected JSONType ParentType;
			protected JSONType Type = JSONType.KeyValue;
			
			// You shouldnt instantiate this class directly
			protected Object( int position )
			{
				Children = new List< Object >();
				// Depth is the indentation level. A value of 0 marks a root, which SetKeyValue
				// refuses to edit, and each child created below sits one level deeper.
				Depth = position;
			}
			
			// Get the amount of children this node has
			public int ChildCount => Children.Count;

			// The key of this node (might also be a number, if it is an array)
			public string Key { get; protected set; }

			// The value of this node
			public object Value { get; protected set; }

			// The depth of this node
			public int Depth { get; protected set; }

			// Is this node the root?
			private bool IsRoot => Depth == 0;

			// Sets the key of this node
			public virtual void SetKey( string key )
			{
				SetKeyValue( key, Value );
			}
			
			// Sets the key-value combination of this node
			public virtual void SetKeyValue( string key, object value )
			{
				// Dont allow edits on the root node
				if( IsRoot )
					return;
				
				Key = key;
				// The Node and Array overrides call this with a null value, so only plain
				// key-value leaves carry one. A null value also leaves ValueIsString as it was.
				Value = value;
				
				// Store whether this node is a string
				if( value != null )
					ValueIsString = value.GetType() == typeof(string);
			}
			
			// Adds a child
			protected virtual void AddChild( Object obj )
			{
				Children.Add( obj );
			}			
			
			// Creates a node and adds it as a child
			public virtual Node CreateNode( string key = null )
			{
				// The new node starts one level below this element and records this element's type
				// as its ParentType before its key is set.
				var node = Node.Create( Depth + 1 );
				node.ParentType = Type;
				node.SetKey( key );
				
				AddChild( node );
				
				return node;
			}

			// Creates a new node with a certain key-value pair
			public virtual Object CreateKeyValue( string key = null, object value = null )
			{
				// A plain Object is a leaf. With a null key, as the Array indexer passes, it
				// serializes as a bare value.
				var obj = new Object( Depth + 1 );
				
				obj.ParentType = Type;
				obj.SetKeyValue( key, value );
				
				AddChild( obj );
				
				return obj;
			}

			// Creates an array and adds it as a child
			public virtual Array CreateArray( string key = null )
			{
				var array = Array.Create( Depth + 1 );
				
				array.ParentType = Type;
				array.SetKey( key );
				
				AddChild( array );
				
				return array;
			}			
			
			// Adds a node as a child
			public virtual Node AddNode( string newKey = null, Node node = null )
			{
				// Moves the attached subtree so its top sits one level below this element. A root
				// node (depth 0) added to an element at depth 2 is pushed by 2 - 0 + 1 = 3 to
				// depth 3, and every descendant moves by the same 3. This step runs before SetKey
				// because SetKeyValue ignores a depth-0 element, so a root could not take its new
				// key otherwise.
				node.PushDepth( Depth - node.Depth + 1 );
				node.ParentType = Type;
				// key 可能會因為 Array 的關係讓原本的 key 被省略掉，故這裏有需要使用 newKey 來加入 node。
				if( newKey != null )
				{
					node.SetKey( newKey );
				}
				
				AddChild( node );
				
				return node;
			}
			
			// Adds an object as a child
			public virtual Object AddObject( string newKey = null, Object obj = null )
			{
				// Same depth shift as AddNode. The leaf keeps its value, and its key changes only
				// when newKey is given.
				obj.PushDepth( Depth - obj.Depth + 1 );
				
				obj.ParentType = Type;
				if( newKey != null )
				{
					obj.SetKeyValue( newKey, obj.Value );
				}
				
				AddChild( obj );
				
				return obj;
			}			
			
			// Adds an array as a child
			public virtual Array AddArray( string newKey = null, Array array = null )
			{
				array.PushDepth( Depth - array.Depth + 1 );
				
				array.ParentType = Type;
				if( newKey != null )
				{
					array.SetKey( newKey );
				}
				
				AddChild( array );
				
				return array;
			}		
			
			// Internal method to push all the children along with the hierachy
			protected void PushDepth( int byAmount )
			{
				Depth += byAmount;
				
				for( int i = 0; i < Children.Count; i++ )
				{
					// Nested nodes and arrays recurse, so their whole subtree moves. Key-value
					// leaves only have their own depth moved.
					if( Children[ i ].Type != JSONType.KeyValue )
					{
						Children[ i ].PushDepth( byAmount );
					}
					else
					{
						Children[ i ].Depth += byAmount;
					}
				}
			}
			
			// Returns the serialized JSON of this node.
			public override string ToString()
			{
				// A key-value leaf has no JSON text of its own and yields null; only nodes and
				// arrays serialize.
				if( Type == JSONType.KeyValue )
				{
					return null;
				}
				
				var sb = new StringBuilder();

				if( Type == JSONType.Array )
					sb.AppendLine("[");
				else
					sb.AppendLine("{");
				
				// Children of this element sit at Depth + 1, so under a root they get one tab. For
				// a root node holding foo = 12, the result is a brace line, then a tab followed by
				// "foo":12 and a line break, then the closing brace.
				ProcessToString( sb, this );

				if( Type == JSONType.Array )
					sb.Append(']');
				else
					sb.Append('}');
				
				return sb.ToString();
			}

			// Generate the JSON string by looping as recursively
			private void ProcessToString( StringBuilder sb, Object obj )
			{
				var list = obj.Children;
				for( int i = 0; i < list.Count; i++ )
				{
					// The comma is chosen by position: every element except the last gets one.
					bool isLast = ( i == list.Count-1 );
					var item = list[ i ];
					
					// Children of an array are printed without keys. Every other child writes its
					// escaped key, indented by its depth, followed by a colon.
					bool addKey = ( !item.IsRoot && !(item.ParentType == JSONType.Array) );
					if( addKey )
					{
						// Dont print any tabs if this node is the root
						AddTabForPrettyPrint( item.Depth, sb );
						
						sb.Append('"').Append(item.Key.EscapeForJson()).Append("\":");
					}
					
					if( item.Type == JSONType.Array )
					{
						// With DoBracketStartReturn, a keyed array opens on its own indented line.
						// An array inside another array is indented on its line. Otherwise the
						// bracket follows the colon directly.
						if( addKey && DoBracketStartReturn )
						{
							// Add a newline and some tabs to preprocess the start bracket
							sb.AppendLine();
							AddTabForPrettyPrint( item.Depth, sb );
						}
						// Add a start bracket
						else if ( item.ParentType == JSONType.Array )
						{
							AddTabForPrettyPrint( item.Depth, sb );
						} 
						
						sb.AppendLine("[");
						
						// This affects the performance of js game severely
						ProcessToString( sb, item );

						// The closing bracket lines up with the element's own depth, one tab less
						// than its children.
						AddTabForPrettyPrint( item.Depth, sb );
						
						// End of array
						if( isLast )
							sb.AppendLine("]");
						else
							sb.AppendLine("],");
						
					} 
					else if( item.Type == JSONType.Node )
					{
						// Same bracket placement as for arrays; here !addKey covers a node inside
						// an array.
						if( addKey && DoBracketStartReturn )
						{
							// Add a newline and some tabs to preprocess the start bracket
							sb.AppendLine();
							AddTabForPrettyPrint( item.Depth, sb );
						}
						// Add a start bracket
						else if( !addKey )
						{
							AddTabForPrettyPrint( item.Depth, sb );
						}
						
						sb.AppendLine("{");
						
						// This affects the performance of js game severely
						ProcessToString( sb, item );
						
						AddTabForPrettyPrint( item.Depth, sb );
						
						// End of node
						if( isLast )
							sb.AppendLine("}");
						else
							sb.AppendLine("},");
						
					}
					else
					{
						// If this is a normal node, it should be tabbed
						if (!addKey) 
						{
							AddTabForPrettyPrint( item.Depth, sb ); 
						} 
						
						// String values are quoted and escaped. Any other value goes through
						// StringBuilder.Append(object), which writes its ToString text.
						if( item.ValueIsString )
							sb.Append('"').Append(item.Value.ToString().EscapeForJson()).Append('"');
						else
							sb.Append( item.Value );
						
						if( isLast )
							sb.AppendLine();
						else
							sb.AppendLine(",");
					}
				}
			}
			
			// Adds tabs to align the current output
			private void AddTabForPrettyPrint( int depth, StringBuilder sb )
			{
				// Only the tabs depend on DoPrettyPrint; the line breaks written by
				// ProcessToString stay in either way.
				if( !DoPrettyPrint )
					return;
				
				for(var i = 0; i < depth; i++)
					sb.Append('\t');
			}
		}
		
		// This is an ordered list
		public class Array : Object
		{
			protected Array( int position ) : base( position )
			{
				Type = JSONType.Array;
			}
			
			public static Array Create( int position )
			{
				return new Array( position );
			}
			
			public override void SetKeyValue(string key, object value)
			{
				// An array holds no value of its own; only the key is kept.
				base.SetKeyValue(key, null);
			}
			
			public object this[ int index ]
			{
				get
				{
					// Returns the child element itself, unlike the Node getter, which unwraps a
					// leaf's value. An index outside the list throws.
					return Children[ index ];
				}
				set
				{
					// 判断 index 是否为当前 array 的长度，如果是则新增，如果不是则取代
					bool newOne = false;
					
					Object child = null;
					// An index equal to Count appends. A smaller index replaces that element, and
					// a larger one throws when Children is read.
					if( index == Children.Count )
					{
						newOne = true;
					}
					else
					{
						child = Children[ index ];
					}
					
					// 如果传入的值为 null 则表示要将此元素取消。只有在当前 element 不为 new one 时有效
					if( value == null )
					{
						// Null removes an existing element and shifts the later ones down. At
						// index == Count it does nothing.
						if( child != null )
						{
							Children.Remove(child);
						}
						return;
					}
					
					// The tests compare exact types, so only a Node, an Array or a plain Object is
					// attached as given. Anything else becomes a new key-value leaf.
					if( value.GetType().Equals( typeof( Node ) ) )
					{
						if( newOne )
						{
							AddNode(null, (Node)value);
						}
						else
						{
							// The old element is removed first, and the index overload reinserts
							// the node at the same position.
							Children.RemoveAt(index);
							AddNode(index, (Node)value);
						}
					}
					else if( value.GetType().Equals( typeof( Array ) ) )
					{
						if( newOne )
						{
							AddArray(null, (Array)value);
						}
						else
						{
							Children.RemoveAt(index);
							AddArray(index, (Array)value);
						}
					}
					else if( value.GetType().Equals( typeof( Object ) ) )
					{
						if( newOne )
						{
							AddObject(null, (Object)value);
						}
						else
						{
							Children.RemoveAt(index);
							AddObject(index, (Object)value);
						}
					}
					else 
					{
						// default
						if( newOne )
						{
							CreateKeyValue(null, value);
						}
						else
						{
							// A new key-value takes the element's place, which may hold a node or array.
							Children[ index ] = CreateKeyValue(null, value);
							// CreateKeyValue appends the leaf and returns it, the assignment also
							// places it at index, and the trailing copy is then dropped. With
							// children [a, b, c] and index 1, the list goes to [a, b, c, kv], then
							// [a, kv, c, kv], then [a, kv, c].
							Children.RemoveAt( Children.Count - 1 );
						}
					}
				}
			}
			
			// AddNode 的 index 版本
			private Node AddNode( int inx, Node node )
			{
				// The base method attaches at the end with depth and ParentType set; the node is
				// then moved from the end to inx.
				node = base.AddNode(null, node);
				Children.RemoveAt( Children.Count - 1 );
				Children.Insert( inx, node );
				return node;
			}
			
			// AddObject 的 index 版本
			private Object AddObject( int inx, Object obj )
			{
				obj = base.AddObject(null, obj);
				Children.RemoveAt( Children.Count - 1 );
				Children.Insert( inx, obj );
				return obj;
			}
			
			// AddArray 的 index 版本
			private Array AddArray( int inx, Array array )
			{
				array = base.AddArray(null, array);
				Children.RemoveAt( Children.Count - 1 );
				Children.Insert( inx, array );
				return array;
			}
		}
		
		// This is a node. Contains key value pairs.
		public class Node : Object
		{
			protected Node( int position ) : base( position )
			{
				Type = JSONType.Node;
			}
			
			public static Node Create( int position )
			{
				return new Node( position );
			}
			
			public override void SetKeyValue(string key, object value)
			{
				// A node keeps only its key; its content lives in Children.
				base.SetKeyValue( key, null );
			}
			
			public object this[ string key ]
			{
				get
				{
					// Linear search by key: the first child whose key matches wins, and a missing
					// key returns null.
					for( int i = 0; i < Children.Count; i++ )
					{
						if( Children[ i ].Key.Equals( key ) )
						{
							// A nested node or array holds no value: the child itself is returned.
							return Children[ i ].GetType().Equals( typeof( Object ) ) ? Children[ i ].Value : Children[ i ];
						}
					}

					return null;
				}
				set
				{
					int child_index = -1;
					
					Object child = null;					
					// Only the first child with this key is found, so a set replaces that one.
					for( int i = 0; i < Children.Count; i++ )
					{
						if( Children[ i ].Key.Equals( key ) )
						{
							child = Children[ i ];
							child_index = i;
							break;
						}
					}
					// 如果传入的值为 null 则表示要将此元素取消。只有在当前 element 不为 new one 时有效
					if( value == null )
					{
						if( child != null )
						{
							Children.RemoveAt(child_index);
						}
						return;
					}
					
					// Replacing with a node or array removes the old child and appends the new
					// one, so the key moves to the end of the output. A plain value, handled
					// below, keeps the child's position.
					if( value.GetType().Equals( typeof( Node ) ) )
					{
						if( child != null )
						{
							Children.RemoveAt(child_index);
						}
						AddNode(key, (Node)value);
					}
					else if( value.GetType().Equals( typeof( Array ) ) )
					{
						if( child != null )
						{
							Children.RemoveAt(child_index);
						}
						AddArray(key, (Array)value);
					}
					else 
					{
						if( child != null )
						{
							// A new key-value takes the child's place, which may hold a node or array.
							Children[ child_index ] = CreateKeyValue( key, value );
							// CreateKeyValue also appended the leaf at the end; that copy is
							// dropped, leaving the leaf only at child_index.
							Children.RemoveAt( Children.Count - 1 );
						}
						else
						{
							// A new key is appended after all existing children.
							CreateKeyValue(key, value);
						}
					}
				}
			}
		}
		
		public static Node CreateRootNode()
		{
			// Depth 0 marks the root. It takes no key, and when attached elsewhere its subtree is
			// shifted to the parent's depth plus one.
			return Node.Create( 0 );
		}
		
		public static Array CreateRootArray()
		{
			return Array.Create( 0 );
		}
	}
}
