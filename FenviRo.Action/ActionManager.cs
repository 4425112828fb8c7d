using System;
using System.Collections;

namespace FenviRo.Action
{
	/// <summary>
	/// Finds the library's standard actions for the designer.
	/// </summary>
	public class ActionManager
	{
		/// <summary>
		/// Category to a SortedList of the public, non-abstract Action subclasses in it, keyed by
		/// full name; a class's category is the one its constructor sets.
		/// </summary>
		public static SortedList GetActionCategories()
		{
			SortedList categories = new SortedList();
			foreach (Type type in typeof(Action).Assembly.GetTypes())
			{
				if (!type.IsPublic || type.IsAbstract || !type.IsSubclassOf(typeof(Action))) continue;
				string category;
				using (Action action = (Action)Activator.CreateInstance(type))
					category = action.Category;
				if (!categories.ContainsKey(category)) categories.Add(category, new SortedList());
				((SortedList)categories[category]).Add(type.FullName, type);
			}
			return categories;
		}
	}
}
