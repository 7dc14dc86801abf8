/*
 * Builds the text of a C# MonoBehaviour body for a UI hierarchy. The array overload picks the
 * shallowest selected transform as the root and turns the other selections into name exclusions.
 * The single-root overload collects qualifying descendants into Node records, and each gets a
 * TypeNode that fixes its component kind, a unique field name and its code snippets. Nodes are
 * sorted by type id, then their snippets are joined into field declarations, an init method,
 * register and unregister methods, lifecycle stubs and button handlers. _allNodeContainer and
 * _namelist are reset at the start of every generation, so they hold one generation at a time.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class 	UIGenerator
{

    private static UIGenerator instance = null;

    public static UIGenerator Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UIGenerator();
            }

            return instance;
        }
    }
	List<Node> _allNodeContainer = new List<Node>();

	/// <summary>
	/// Static so the nested TypeNode's NameRepeat can reach it; it holds every field name issued
	/// during the current generation.
	/// </summary>
	static  List<string> _namelist = new List<string>();

    public string Manufacturing(Transform[] SelectionAsset)
	{
		int perDepth = 999;
		int perId = 0;
		Transform perTransform = null;
		List<string> exclusions = new List<string>();
		for(int i = 0;i < SelectionAsset.Length;i++)
		{
			int curDepth = getDepth(SelectionAsset[i]);
			// The comparison is strict, so a tie in depth keeps the earliest index, and the
			// starting value of 999 is beaten by any real depth.
			if(curDepth < perDepth)
			{
				perDepth = curDepth;
				perId = i;
			}
		}

		for(int i = 0; i < SelectionAsset.Length; i++)
		{
			if(i == perId)
			{
				perTransform = SelectionAsset[i];
			}
			else
			{
				// Only names are passed on, and the other overload matches them as path segments.
				exclusions.Add(SelectionAsset[i].name);
			}
		}
		return Manufacturing(perTransform,exclusions);
	}

	/// <summary>
	/// Counts the parent steps from _node up to the nearest ancestor named like _pre, or like the
	/// scene root when _pre is null, and returns 0 when _node has that name itself. For
	/// Canvas/Panel/Bg/Close measured against Canvas, Close gives 3.
	/// </summary>
	int getDepth(Transform _node,Transform _pre = null)
	{
		int index = 0;
		Transform _fatherNode = null;
		string nameNext = _node.root.name;
		if(_pre != null){
			nameNext = _pre.name;
		}

		if(nameNext != _node.name)
		{
			_fatherNode = _node;
			_fatherNode = _fatherNode.parent;
			index++;
			while(!nameNext.Equals(_fatherNode.name.ToString()))
			{
				_fatherNode = _fatherNode.parent;
				index++;
			}
		}
		return index;
	}

	public string Manufacturing(Transform _node,List<string>_ExclusionLists = null)
	{
		_allNodeContainer = new List<Node>();
		_namelist = new List<string>();
		Transform[] ts = _node.GetComponentsInChildren<Transform> ();
		// A transform with no children yields a single node whose path is taken from the scene
		// root rather than from _node, and no filter or exclusion is applied.
		if (ts.Length == 1) 
		{
			Node temp = new Node ();
			temp._transform = ts [0];
			temp._path = RootPath(ts[0]);
			temp._TypeNode = new TypeNode (temp);
			temp._TypeId = temp._TypeNode.getType ();
			_allNodeContainer.Add (temp);
		} 
		else 
		{
			for (int i = 0; i < ts.Length; i++) 
			{
				// Filter keeps only descendants exactly three levels below _node whose name starts
				// with an uppercase ASCII letter, so _node itself (depth 0) is dropped here.
				if (Filter (ts [i], _node)) 
				{
					continue;
				}
				Node temp = new Node ();
				temp._transform = ts [i];
				temp._path = RootPath (ts [i], _node);
				bool pipei = false;
				if(_ExclusionLists != null && _ExclusionLists.Count > 0)
				{
					for (int j = 0; j < _ExclusionLists.Count; j++)
					{
						// The trailing slashes make the match end on a segment boundary: path
						// A/B/Close with exclusion B gives "A/B/Close/", which contains "B/". It
						// is still a substring test, so exclusion B also matches a segment named
						// XB.
						if ((temp._path + "/").Contains (_ExclusionLists[j]+ "/")) 
						{
							pipei = true;
							break;
						}
					}
				}
				if (pipei) 
				{
					continue;
				}
				temp._TypeNode = new TypeNode (temp);
				temp._TypeId = temp._TypeNode.getType ();
				_allNodeContainer.Add (temp);
			}
			// Ordering comes from _TypeId, which groups Buttons, Images, Texts, grids, then plain
			// transforms. List.Sort is not stable, so nodes with equal ids may come out in any
			// order.
			_allNodeContainer.Sort(0,_allNodeContainer.Count,new sortComparer()); 
		}
		string GlobalString = string.Empty;
		string awakeMethod = "void init()\n{\n";
		string enableMethod = "void allRegister()\n{\n";
		string disableMethod = " void allUnregister()\n{\n";
		string funcMethod = string.Empty;
		// Starting at _Transform means a blank line is written before the first group, unless that
		// group is plain transforms.
		NodeType currentNode = NodeType._Transform;
		for (int i = 0; i < _allNodeContainer.Count; i++) 
		{
			if (currentNode != _allNodeContainer [i]._TypeNode._type)
			{
				currentNode = _allNodeContainer [i]._TypeNode._type;
				GlobalString += "\n";
				awakeMethod += "\n";
			}
			GlobalString += _allNodeContainer [i]._TypeNode._GlobalName + '\n';
			awakeMethod += _allNodeContainer [i]._TypeNode._AwakeFind + '\n';
			// Only buttons add listener registration, listener removal and a handler stub.
			if (_allNodeContainer [i]._TypeNode._type == NodeType._Button) 
			{
				enableMethod += _allNodeContainer [i]._TypeNode._EnableRegistered + '\n';
				disableMethod += _allNodeContainer [i]._TypeNode._DisableCancellation + '\n';
				funcMethod += _allNodeContainer [i]._TypeNode._GlobalFunction + '\n';
			}
		}
		awakeMethod += "}";
		enableMethod += "}";
		disableMethod += "}";
		// In the generated lifecycle, Awake calls init, allRegister and executeInit in that order,
		// and OnDestroy calls allUnregister. Fields are therefore found before any listener is
		// attached.
		string defaultString = "void Awake()\n" + "{\n" + "init();\n" + "allRegister();\n" + "executeInit();\n" + "}\n"+
			"void OnEnable()\n" + "{\n" + "mReset();\n" + "}\n"+
			"void OnDisable()\n" + "{\n" + "}\n"+
			"void OnDestroy()\n" + "{\n" + "allUnregister();\n" + "}\n";
			string initMethod = "private void executeInit()\n" + "{\n" + "}"+
			"\n" + "private void mReset()\n" + "{\n" + "}\n" ;
		string annotation1 = "\n//----------------------------------------------------------------------\n";
		string GenerationString = GlobalString + "\n\n" + annotation1 + defaultString + "\n" + awakeMethod + "\n" +
			enableMethod + "\n" + disableMethod + "\n\n" + annotation1 + initMethod + "\n" + annotation1 + funcMethod;
		return GenerationString;
	}

	/// <summary>
	/// Builds the slash path from just below _root down to _node, in the form _root.Find accepts.
	/// For Canvas/Panel/Close with _root Canvas it returns Panel/Close, and it returns an empty
	/// string when _node has _root's name. The climb stops at the first ancestor carrying that
	/// name.
	/// </summary>
	public string RootPath(Transform _node,Transform _root = null)
	{
		string _path = string.Empty;
		Transform _fatherNode = null;
		if(_root == null)
		{
			_root = _node.root;
		}
		string nameNext = _root.name;
		if(nameNext != _node.name)
		{
			_fatherNode = _node;
			_path += _fatherNode.name;
			_fatherNode = _fatherNode.parent;
			while(!nameNext.Equals(_fatherNode.name.ToString()))
			{
				_path = _path.Insert(0,_fatherNode.name.ToString()+ "/");
				_fatherNode = _fatherNode.parent;
			}
		}
		return _path;
	}

	private bool Filter(Transform name,Transform perNmae)
	{
		if(!isCapital (name.name))
		{
			return true;
		}
		if(getDepth (name,perNmae) != 3)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Only the first character is checked, against ASCII A to Z.
	/// </summary>
	bool isCapital(string name)
	{
		char[] temp = name.ToCharArray ();
		if (temp [0] >= 'A' && temp [0] <= 'Z') 
		{
			return true;
		}
		return false;
	}

	class Node
	{
		public TypeNode _TypeNode;
		public Transform _transform;
		public string _path;
		public int _TypeId;
	}

	/// <summary>
	/// The numeric values drive sort order: Button is 1 and each later member is one higher, up to
	/// Transform at 5.
	/// </summary>
	private enum NodeType
	{
		_Button = 1,
		_Image,
		_Text,
		_GridLayoutGroup,
		_Transform
	}

	class TypeNode
	{
		public string _GlobalName = string.Empty;
		public string _MyName = string.Empty;
		public string _AwakeFind = string.Empty;
		public string _EnableRegistered = string.Empty;
		public string _DisableCancellation = string.Empty;
		public string _GlobalFunction = string.Empty;
		public NodeType _type;

		private int sortId;
		public TypeNode(Node _node)
		{
			string type = string.Empty;
			string firstLetter = string.Empty;
			// The checks run in this order, so an object that has both a Button and an Image is
			// treated as a Button.
			if (_node._transform.GetComponent<Button> ()) 
			{
				type = "Button";
				firstLetter = "B";
				_type = NodeType._Button;
			} 
			else if (_node._transform.GetComponent<Image> ()) 
			{
				type = "Image";
				firstLetter = "I";
				_type = NodeType._Image;
			} 
			else if (_node._transform.GetComponent<Text> ()) 
			{
				type = "Text";
				firstLetter = "T";
				_type = NodeType._Text;
			} 
			else if (_node._transform.GetComponent<GridLayoutGroup> ()) 
			{
				type = "GridLayoutGroup";
				firstLetter = "G";
				_type = NodeType._GridLayoutGroup;
			} 
			else 
			{
				type = "Transform";
				firstLetter = string.Empty;
				_type = NodeType._Transform;
			}
			// A field name is m_ plus the object name plus the type letter, for example m_CloseB
			// for a button named Close; plain transforms get no letter.
			_MyName = "m_" + _node._transform.name + firstLetter;
			_MyName = NameRepeat (_MyName, _node._transform, firstLetter);

			_GlobalName = "private " + type + " " + _MyName + ";";
			// Plain transforms are stored as Transform and need no GetComponent.
			if(_type == NodeType._Transform)
			{
				_AwakeFind = _MyName + " = transform.Find(\"" +
					_node._path + "\");";
			}
			else
			{
				_AwakeFind = _MyName + " = transform.Find(\"" +
					_node._path + "\").GetComponent(typeof(" + type + ")) as " + type + ";";
			}
			if (_type == NodeType._Button) 
			{
				_EnableRegistered = _MyName + ".onClick.AddListener(" +
					"Response" + CFL (_node._transform.name) + ");";
				_DisableCancellation = _MyName + ".onClick.RemoveAllListeners();";
				_GlobalFunction = "private void Response" + CFL (_node._transform.name) + "() \n{\n" +
					"\t Debug.Log(\"OK + " + _MyName + "\"); \t\n" +
					"}\n";

			}
		}

		public string CFL(string str)
		{
			return str = str.Substring (0, 1).ToUpper () + str.Substring (1);
		}
		/// <summary>
		/// Returns _name if no earlier node in this generation has claimed it; otherwise it
		/// prefixes the parent name and tries numbered variants. For a second button Close under
		/// Top it tries m_TopCloseB with sortId 1, then m_TopCloseB1 with sortId 2 if that is
		/// taken. The chosen name is added to _namelist.
		/// </summary>
		public string NameRepeat(string _name,Transform _transform,string _typeN)
		{
			string name = string.Empty;
			if (_namelist.Contains (_name)) 
			{
				int first = 0;
				while(true)
				{
					string tempName = string.Empty;
					if (first == 0) 
					{
						tempName = "m_" + _transform.parent.name + CFL(_transform.name) + _typeN;
						first++;
						sortId = first;
					} 
					else 
					{
						tempName = "m_" + _transform.parent.name + CFL (_transform.name) + _typeN + first;
						first++;
						sortId = first;
					}
					if (!_namelist.Contains (tempName)) 
					{
						name = tempName;
						_namelist.Add (tempName);
						break;
					}
				}
			} 
			else 
			{
				name = _name;
				_namelist.Add (name);
			}
			return name;
		}

		/// <summary>
		/// A renamed button with sortId 1 gets 101 and an unrenamed one gets 100, so within a type
		/// the names that were claimed first sort ahead.
		/// </summary>
		public int getType()
		{
			//按类型排序
			return (int)_type * 100 + sortId;
		}
	}

	class sortComparer : IComparer<Node>
	{
		/// <summary>
		/// Orders nodes by ascending _TypeId, and equal ids compare as 0.
		/// </summary>
		public  int Compare(Node AF1, Node AF2)  
		{
			int returnNum = 0;
			if(AF1._TypeId > AF2._TypeId)
			{
				returnNum = 1;
			}
			else if (AF1._TypeId < AF2._TypeId)
			{
				returnNum = -1;
			}
			return returnNum;           
		}     
	} 
}
