using System.Linq;
using UnityEngine;
using Xunit;

[Collection("server")]
public class ShellTests
{
    [Fact]
    public void LoginOpensLobbyWithAssignedGames()
    {
        Client.Login();
        Assert.True(UIManager.Instance.lobby.activeSelf);
        Assert.True(UIManager.Instance.header.gameObject.activeSelf);
        Assert.Equal(new[] { "DC1", "TC1" }, Galnevio.GameController.Instance.assginedGames.OrderBy(g => g));
    }
}
