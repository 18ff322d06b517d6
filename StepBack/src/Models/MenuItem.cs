using System.Collections.Concurrent;
using StepBack.WorldEmulator;

namespace StepBack.Models;

/// <summary>
/// Menu node; SubItems is null when no children are given, so code walking the tree must test it.
/// </summary>
public class MenuItem
{
    public string Name;
    public string Description;
    public List<MenuItem> SubItems;
    public bool IsItemSelect;
    /// <summary>
    /// Not set by the constructor; it starts as null.
    /// </summary>
    public ItemEntity[]? SelectedItem = null;
    public Object Payload = null;

    /// <summary>
    /// An entity given as entity becomes the payload, so the menu hands it back when chosen. A
    /// wide menu spans the inventory: like _isItemSelect, it first asks for one of the items.
    /// </summary>
    public MenuItem(string _name, string _description, List<MenuItem> _subItems = null, bool _isItemSelect = false,
        Object _payload = null, WorldEntity entity = null, bool wide = false)
    {
        Name = _name;
        Description = _description;
        SubItems = _subItems;
        IsItemSelect = _isItemSelect || wide;
        Payload = _payload ?? entity;
    }
}

/// <summary>
/// Adds nothing to MenuItem; its type alone sets it apart.
/// </summary>
public class MenuItemHighlight : MenuItem
{
    public MenuItemHighlight(string _name, string _description, List<MenuItem> _subItems = null,
        bool _isItemSelect = false, Object _payload = null) : base(_name, _description, _subItems, _isItemSelect,
        _payload)
    {
    }
}
