/*
 * Runs child menus through staged transitions. Callers queue menus with SetOpenMenu, then start
 * Initialize and poll IsInitializeEnd, which initializes queued menus one at a time. Cleanup,
 * IsCleanupEnd and CleanupEnd terminate and end current children that are not queued. Begin and
 * IsBeginEnd then activate and begin queued menus one by one, appending them to the children.
 * m_OpenMenuNode is the cursor shared by both walks, and the queue is cleared when beginning
 * completes, so cleanup steps that skip queued menus work only before that.
 */
using System.Collections.Generic;

public abstract class MenuManagerBase : UnityEngine.MonoBehaviour
{
	/// <summary>
	/// Menus that have been begun, in the order they began; BackAction walks it from the end.
	/// </summary>
	protected LinkedList<MenuBase> m_ChildMenuList = new LinkedList<MenuBase>();
	private LinkedList<MenuBase> m_OpenMenuList = new LinkedList<MenuBase>();
	/// <summary>
	/// Cursor into m_OpenMenuList for the one-at-a-time initialize and begin walks; null means no
	/// walk is in progress.
	/// </summary>
	private LinkedListNode<MenuBase> m_OpenMenuNode = null;
	/// <summary>
	/// Per queued menu, whether it is initialized and begun again even when it is already a child.
	/// </summary>
	private Dictionary<MenuBase, bool> m_RenewDictionary = new Dictionary<MenuBase, bool>();
	private bool MyInited = false;
	private bool MyBegan = false;

	public bool isInited
	{
		get { return MyInited; }
	}
	public bool isBegan
	{
		get { return MyBegan; }
	}

	public void SetOpenMenu(MenuBase menu, bool renew)
	{
		if (m_OpenMenuNode != null && m_OpenMenuNode.Value == menu)
		{
			return;
		}
		// A menu already queued is ignored, which keeps the dictionary Add from meeting a
		// duplicate key.
		if (m_OpenMenuList.Contains(menu))
		{
			return;
		}
		m_OpenMenuList.AddLast(menu);
		m_RenewDictionary.Add(menu, renew);
	}

	public bool isMenu(MenuBase menu)
	{
		if (m_ChildMenuList.Contains(menu))
		{
			return true;
		}
		else if (m_OpenMenuList.Contains(menu))
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Drops every queued menu. Before beginning has finished, initialization restarts; with the
	/// queue empty, _Initialize does nothing and the next IsInitializeEnd poll reports completion
	/// at once.
	/// </summary>
	public void MenuClear()
	{
		m_OpenMenuList.Clear();
		m_RenewDictionary.Clear();
		if (!MyBegan)
		{
			//MenuInitializeの途中ならそこでやめて再スタートする
			m_OpenMenuNode = null;
			MenuInitialize();
		}
	}

	private void _Initialize()
	{
		if (m_OpenMenuList.Count > 0)
		{
			// Advances the cursor past menus that are already children unless their renew flag is
			// set. For a queue [A, B] where A is a child with renew false, the cursor skips A and
			// lands on B; if all remaining menus are skipped it becomes null.
			do
			{
				if (m_OpenMenuNode == null)
				{
					m_OpenMenuNode = m_OpenMenuList.First;
				}
				else
				{
					m_OpenMenuNode = m_OpenMenuNode.Next;
				}
			} while (m_OpenMenuNode != null && m_ChildMenuList.Contains(m_OpenMenuNode.Value) && !m_RenewDictionary[m_OpenMenuNode.Value]);
			if (m_OpenMenuNode != null)
			{
				// The menu is moved under this manager, with unit scale and zero local position,
				// only when it has another parent, and gets its Manager reference before its own
				// Initialize runs.
				if (m_OpenMenuNode.Value.transform.parent != this.transform)
				{
					m_OpenMenuNode.Value.transform.parent = this.transform;
					m_OpenMenuNode.Value.transform.localScale = UnityEngine.Vector3.one;
					m_OpenMenuNode.Value.transform.localPosition = UnityEngine.Vector3.zero;
				}
				m_OpenMenuNode.Value.Manager = this;
				m_OpenMenuNode.Value.Initialize();
			}
		}
	}

	private void _Cleanup(LinkedList<MenuBase> menu_base_list)
	{
		if (menu_base_list != null)
		{
			foreach (MenuBase base_item in menu_base_list)
			{
				// Queued menus stay; only children that will not be reopened are terminated.
				if (m_OpenMenuList.Contains(base_item))
				{
					continue;
				}
				base_item.Terminate();
			}
		}
	}

	private bool _IsCleanupEnd(LinkedList<MenuBase> menu_base_list)
	{
		if (menu_base_list != null)
		{
			foreach (MenuBase base_item in menu_base_list)
			{
				if (m_OpenMenuList.Contains(base_item))
				{
					continue;
				}
				if (!base_item.IsTerminateEnd())
				{
					return false;
				}
			}
		}
		return true;
	}

	private void _CleanupEnd(LinkedList<MenuBase> menu_base_list)
	{
		for (LinkedListNode<MenuBase> node = menu_base_list.First; node != null; )
		{
			// The next node is read before Remove so the walk continues after the current node is
			// unlinked.
			LinkedListNode<MenuBase> next = node.Next;
			if (m_OpenMenuList.Contains(node.Value))
			{
				node = next;
				continue;
			}
			node.Value.End();
			menu_base_list.Remove(node);
			node = next;
		}
	}

	private void _Begin()
	{
		if (m_OpenMenuList.Count > 0)
		{
			do
			{
				if (m_OpenMenuNode == null)
				{
					m_OpenMenuNode = m_OpenMenuList.First;
				}
				else
				{
					m_OpenMenuNode = m_OpenMenuNode.Next;
				}
			} while (m_OpenMenuNode != null && m_ChildMenuList.Contains(m_OpenMenuNode.Value) && !m_RenewDictionary[m_OpenMenuNode.Value]);
			if (m_OpenMenuNode != null)
			{
				m_OpenMenuNode.Value.gameObject.SetActive(true);
				m_OpenMenuNode.Value.Begin();
				// The menu joins the children only after being activated and begun.
				m_ChildMenuList.AddLast(m_OpenMenuNode.Value);
			}
		}
	}

	private void _Terminate(LinkedList<MenuBase> menu_base_list)
	{
		if (menu_base_list != null)
		{
			foreach (MenuBase menu in menu_base_list)
			{
				menu.Terminate();
			}
		}
	}

	private bool _IsTerminateEnd(LinkedList<MenuBase> menu_base_list)
	{
		if (menu_base_list != null)
		{
			foreach (MenuBase menu in menu_base_list)
			{
				if (!menu.IsTerminateEnd())
				{
					return false;
				}
			}
		}
		return true;
	}

	private void _End(LinkedList<MenuBase> menu_base_list)
	{
		for (LinkedListNode<MenuBase> node = menu_base_list.First; node != null; )
		{
			LinkedListNode<MenuBase> next = node.Next;

			node.Value.End();
			menu_base_list.Remove(node);
			node = next;
		}
		menu_base_list.Clear();
	}

	/// <summary>
	/// Differs from MenuInitialize only in also hiding the help button through MenuFrame first.
	/// </summary>
	virtual public void Initialize()
	{
		MyInited = false;
		MyBegan = false;
		MenuFrame.SetActiveHelpButton(false, null);
		_Initialize();
	}

	virtual public void MenuInitialize()
	{
		MyInited = false;
		MyBegan = false;
		_Initialize();
	}

	/// <summary>
	/// Each poll waits for the current menu to finish, then moves to the next queued menu and
	/// returns false; once there is no next node, the cursor is reset and MyInited is set.
	/// </summary>
	virtual public bool IsInitializeEnd()
	{
		if (m_OpenMenuNode != null && !m_OpenMenuNode.Value.IsInitializeEnd())
		{
			return false;
		}
		if (m_OpenMenuNode != null && m_OpenMenuNode.Next != null)
		{
			_Initialize();
			return false;
		}
		m_OpenMenuNode = null;
		MyInited = true;
		return true;
	}

	virtual public void InitializeCancel()
	{
		if (m_OpenMenuNode != null)
		{
			m_OpenMenuNode.Value.InitializeCancel();
		}
		m_OpenMenuNode = null;
		m_OpenMenuList.Clear();
		m_RenewDictionary.Clear();
		// Both flags are set so callers waiting on isInited or isBegan see the cancelled
		// transition as finished.
		MyInited = true;
		MyBegan = true;
	}

	virtual public bool IsInitializeCancel()
	{
		if (m_OpenMenuNode != null && m_OpenMenuNode.Value.IsInitializeCancel())
		{
			return true;
		}
		return false;
	}

	virtual public void Cleanup()
	{
		_Cleanup(m_ChildMenuList);
	}

	virtual public bool IsCleanupEnd()
	{
		if ((m_ChildMenuList != null) && (!_IsCleanupEnd(m_ChildMenuList)))
		{
			return false;
		}
		return true;
	}

	virtual public void CleanupEnd()
	{
		_CleanupEnd(m_ChildMenuList);
	}

	virtual public void Begin()
	{
		this.gameObject.SetActive(true);
		_Begin();
	}

	virtual public void MenuBegin()
	{
		this.gameObject.SetActive(true);
		_Begin();
	}

	virtual public bool IsBeginEnd()
	{
		if (m_OpenMenuNode != null && !m_OpenMenuNode.Value.IsBeginEnd())
		{
			return false;
		}
		if (m_OpenMenuNode != null && m_OpenMenuNode.Next != null)
		{
			_Begin();
			return false;
		}
		// Completing begin consumes the queue, so a later cleanup treats every child as closable.
		m_OpenMenuNode = null;
		m_OpenMenuList.Clear();
		m_RenewDictionary.Clear();
		MyBegan = true;
		return true;
	}

	virtual public void Terminate()
	{
		_Terminate(m_ChildMenuList);
	}

	virtual public bool IsTerminateEnd()
	{
		if (!_IsTerminateEnd(m_ChildMenuList))
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// Ends and removes every child regardless of the queue, then deactivates the manager.
	/// </summary>
	virtual public void End()
	{
		_End(m_ChildMenuList);
		m_OpenMenuNode = null;
		m_OpenMenuList.Clear();
		m_RenewDictionary.Clear();
		this.gameObject.SetActive(false);
	}

	virtual public bool BackAction()
	{
		// Children are asked newest first, and the first whose Prev returns true consumes the back
		// action.
		for (LinkedListNode<MenuBase> pMenu = m_ChildMenuList.Last; pMenu != null; pMenu = pMenu.Previous)
		{
			if (pMenu.Value.Prev())
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The manager starts inactive with no children; Begin or MenuBegin activates it.
	/// </summary>
	virtual protected void Awake()
	{
		m_ChildMenuList.Clear();
		this.gameObject.SetActive(false);
	}
}
