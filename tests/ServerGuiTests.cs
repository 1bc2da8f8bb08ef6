// The backend test window (J25), driven through the host's `gui` commands in the server-gui scene.
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Each test gets a new HostRun, and the --device name acts as a separate device: a second Gui call
/// on the same host starts a new launch against the same server state.
/// </summary>
public class ServerGuiTests
{
    // What the host printed, with the entry numbers of `gui` left off.
    static string Gui(HostRun host, string device, string script) =>
        Regex.Replace(host.Run(script, "--scene server-gui --device " + device), @"^\s+\d+\. ", "", RegexOptions.Multiline);

    // A first device makes Alice's account: display name, username and password, a score of 42.
    const string CreateAlice = @"
        gui click Login
        gui click Android ID
        gui click Back
        gui click User/Friends
        frames 1
        gui type 11 Alice
        gui click Update
        gui type 18 secret1
        gui type 20 alice
        gui type 22 alice@example.com
        gui click Save
        gui click Back
        gui click Statistics
        frames 1
        gui type 13 Highest Score
        gui type 11 42
        gui click Update";

    /// <summary>
    /// Rows of a leaderboard listing: the Value header, then position 0, the display name and the
    /// score 42 that CreateAlice sets.
    /// </summary>
    const string AliceRow = "Label: Value\nLabel: 0\nLabel: Alice\nLabel: 42";

    [Fact]
    public void J25_ServerGui()
    {
        // The same host serves both devices, so devB can log in to the account that devA creates.
        var host = new HostRun();
        // Each bare gui line prints the window's current entries, and the asserts below look for
        // text in those listings. The script visits every page in turn and adds 500 to the
        // Purchase/Items page before buying.
        string first = Gui(host, "devA", @"
            gui
            gui click Login
            gui click Android ID
            gui
            gui click Back
            gui click User/Friends
            frames 1
            gui type 11 Alice
            gui click Update
            gui type 14 alice@mail.com
            gui click Update 2
            gui type 18 secret1
            gui type 20 alice
            gui type 22 alice@example.com
            gui click Save
            gui click Update Account Info
            gui click Update Profile Model
            gui
            gui click Back
            gui click Statistics
            frames 1
            gui type 13 Highest Score
            gui type 11 42
            gui click Add
            gui click Update
            gui click Search Statistics
            gui
            gui click Back
            gui click Player Data
            gui click Get Title Data
            gui type 18 7
            gui type 20 300
            gui click Set User Data
            gui click Back
            gui click Leaderboards
            frames 1
            gui type 9 Highest Score
            gui type 11 5
            gui click Search Leaderboard
            gui
            gui click Back
            gui click Purchase/Items
            frames 1
            gui type 9 500
            gui click Add
            gui type 13 main
            gui type 15 shop
            gui click Get Store Items
            gui click Buy
            gui click Get Inventory Items
            gui type 9 0
            gui click Add
            gui
            gui click Back
            gui click Content
            gui click Search for News
            gui");
        // The main page lists its seven section buttons in this order.
        Assert.Contains("Button: Login\nButton: User/Friends\nButton: Statistics\nButton: Player Data\nButton: Leaderboards\nButton: Purchase/Items\nButton: Content", first);
        // After the Android ID login, the page shows the first account's id and reports that the
        // player is already logged in.
        Assert.Contains("TextField: 0000000000000001\nLabel: Dev: Android\nLabel: Already Logged in", first);
        Assert.Contains("[Log] The player's email updated.", first);
        Assert.Contains("Label: Username: alice\nButton: Update Profile Model\nLabel: Display Name: Alice", first);
        Assert.Contains("Label: Highest Score\nButton: Remove", first);
        Assert.Contains("Label: Version\nLabel: Highest Score\nLabel: 42\nLabel: 0", first);
        Assert.Contains(AliceRow, first);
        // The store row shows the 400 GM store price next to the 199 RM price.
        Assert.Contains("Label: remove_ads\nLabel: GM: 400\nButton: Buy\nLabel: RM: 199", first);
        // Gems: 100 matches the 500 added on the Purchase/Items page minus the 400 GM that the Buy
        // click spent.
        Assert.Contains("Label: Gems: 100", first);
        Assert.Contains("Label: remove_ads\nLabel: Remove Ads\nLabel: 400 GM", first);
        Assert.Contains("Label: Gift boxes\nLabel: Redeem a code to get a gift box full of gems.\nLabel: New power-ups", first);
        Assert.Contains("Label: Welcome", first);
        // No page of the whole walk may print an error line.
        Assert.DoesNotContain("[Error]", first);

        // The second device logs in with the email and password that devA saved; its id field then
        // shows the same account id.
        string second = Gui(host, "devB", @"
            gui click Login
            frames 1
            gui type 8 alice@example.com
            gui type 10 secret1
            gui click Email
            gui click Back
            gui click Player Data
            gui click Get Title Data
            gui click Get User Data
            gui");
        Assert.Contains("[Log] Email Login: Succes", second);
        Assert.Contains("TextField: 0000000000000001", second);
        // This block is read by Get Title Data.
        Assert.Contains("Label: Gems:\nTextField: 5\nLabel: Gold:\nTextField: 100\nLabel: Token:\nTextField: 1", second);
        // This block is the user data that devA set: 7 and 300 were typed into fields 18 and 20
        // before Set User Data, and Token was left at 0.
        Assert.Contains("Label: Gems:\nTextField: 7\nLabel: Gold:\nTextField: 300\nLabel: Token:\nTextField: 0", second);
    }

    [Fact]
    public void ServerGui_WrongPasswordsAndCallsBeforeLogIn()
    {
        var host = new HostRun();
        // Saving the password on the first device is logged with its username.
        Assert.Contains("[Log] The player's password added. User: alice", Gui(host, "devA", CreateAlice));
        // Trace of the script: news is asked for before any login and is refused. The email login
        // uses a wrong password. The username login then fails too, because field 10 still holds
        // wrong1. Only after secret1 is typed into field 10 does the second PlayFab click succeed.
        string output = Gui(host, "devB", @"
            gui click Content
            gui click Search for News
            gui click Back
            gui click Login
            frames 1
            gui type 8 alice@example.com
            gui type 10 wrong1
            gui click Email
            gui type 6 alice
            gui click PlayFab
            gui type 10 secret1
            gui click PlayFab
            gui");
        Assert.Contains("[Error] Error: /Client/GetTitleNews: NotAuthenticated", output);
        Assert.Contains("[Error] Login Error: /Client/LoginWithEmailAddress: InvalidEmailOrPassword", output);
        Assert.Contains("[Error] Login Error: /Client/LoginWithPlayFab: InvalidUsernameOrPassword", output);
        Assert.Contains("[Log] PlayFab Login: Succes", output);
        // The successful login reaches the first account's id.
        Assert.Contains("TextField: 0000000000000001\nLabel: Dev: Android\nLabel: Already Logged in", output);
    }

    [Fact]
    public void ServerGui_FriendsAndRefusedPurchases()
    {
        var host = new HostRun();
        Gui(host, "devA", CreateAlice);
        // Splitting on the echo of a bare gui makes passes[k], for k of 1 or more, start with the
        // k-th listing and hold the commands that follow it. The two Buy clicks come after the
        // fifth listing, so their errors land in passes[5], while passes[0] holds everything
        // before the first listing.
        string[] passes = Gui(host, "devC", @"
            gui click Login
            gui click Anonymous
            gui click Back
            gui click User/Friends
            frames 1
            gui type 32 alice
            gui click Add 3
            gui click Add 3
            gui click Search Friends
            gui
            gui click Back
            gui click Leaderboards
            frames 1
            gui type 9 Highest Score
            gui click Search Friends Leaderboard
            gui
            gui click Back
            gui click User/Friends
            frames 1
            gui type 26 0000000000000001
            gui click Remove friend
            gui click Remove friend
            gui click Search Friends
            gui
            gui click Back
            gui click Leaderboards
            gui click Search Friends Leaderboard
            gui
            gui type 15 0000000000000001
            gui click Search Around Player Leaderboard
            gui
            gui click Back
            gui click Purchase/Items
            frames 1
            gui type 13 main
            gui type 15 shop
            gui click Get Store Items
            gui click Buy
            gui click Buy 2").Split("> gui\n");
        // The second Add is refused because the two players are already friends.
        Assert.Contains("[Log] Anonymous Login: Succes", passes[0]);
        Assert.Contains("[Log] Friend added: True", passes[0]);
        Assert.Contains("[Error] /Client/AddFriend: UsersAlreadyFriends", passes[0]);
        // The anonymous login on devC makes a new account, so the first account's id must not show
        // in devC's own id field.
        Assert.DoesNotContain("TextField: 0000000000000001", passes[1]);
        Assert.Contains("Label: Friends List\nLabel: alice\nButton: Back", passes[1]);
        Assert.Contains(AliceRow, passes[2]);
        Assert.Contains("[Log] Friend removed.", passes[2]);
        // As with Add, the second Remove friend click is refused once the friendship is gone.
        Assert.Contains("[Error] /Client/RemoveFriend: NotFriends", passes[2]);
        Assert.Contains("Label: Friends List\nButton: Back", passes[3]);
        // With no friends left, the friends leaderboard shows only its header.
        Assert.Contains("Label: Value\nButton: Back", passes[4]);
        Assert.Contains(AliceRow, passes[5]);
        // The anonymous player has 0 GM against the 400 price, and the second Buy offers RM, which
        // is refused as a currency.
        Assert.Contains("[Error] Error: /Client/PurchaseItem: InsufficientFunds: 0 GM, 400 needed", passes[5]);
        Assert.Contains("[Error] Error: /Client/PurchaseItem: InvalidVirtualCurrency: RM", passes[5]);
    }

    [Fact]
    public void ServerGui_NewPlayerWithoutUserDataKeepsDrawing()
    {
        // A new anonymous player has no user data yet: reading it logs the missing key. After 7 is
        // set in field 18, the other two fields read 0 while the page keeps drawing.
        string output = Gui(new HostRun(), "devN", @"
            gui click Login
            gui click Anonymous
            gui click Back
            gui click Player Data
            gui click Get User Data
            gui type 18 7
            gui click Set User Data
            gui click Get User Data
            gui");
        Assert.Contains("[Log] No Coins key", output);
        Assert.Contains("[Log] Successfully updated user data", output);
        Assert.Contains("Label: Gems:\nTextField: 7\nLabel: Gold:\nTextField: 0\nLabel: Token:\nTextField: 0\nButton: Set User Data", output);
    }
}
