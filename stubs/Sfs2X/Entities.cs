// Replacement of the SmartFox client API (Sfs2X), written for this project: users, rooms, the user list.
using System.Collections.Generic;
using Sfs2X.Entities.Data;

namespace Sfs2X.Entities
{
	public interface User { int Id { get; } string Name { get; } }
	public interface Room { int Id { get; } string Name { get; } string GroupId { get; } }

	public class SFSUser : User
	{
		public int Id { get; private set; }
		public string Name { get; private set; }
		public SFSUser(int id, string name) { Id = id; Name = name; }
	}

	public class SFSRoom : Room
	{
		public int Id { get; private set; }
		public string Name { get; private set; }
		public string GroupId { get; private set; }
		public SFSRoom(int id, string name, string groupId) { Id = id; Name = name; GroupId = groupId; }
	}
}

namespace Sfs2X.Entities.Managers
{
	public class SFSUserManager
	{
		readonly Dictionary<int, User> users = new Dictionary<int, User>();

		public User GetUserById(int id) { User u; return users.TryGetValue(id, out u) ? u : null; }

		// One instance per id, so that users from different messages compare equal.
		internal User Learn(ISFSObject u)
		{
			int id = u.GetInt("id");
			User known;
			if (!users.TryGetValue(id, out known) || known.Name != u.GetUtfString("name"))
				users[id] = known = new SFSUser(id, u.GetUtfString("name"));
			return known;
		}

		internal void Clear() { users.Clear(); }
	}
}
