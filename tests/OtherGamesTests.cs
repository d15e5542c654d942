using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OtherGamesTests
{
    static string Text(string name) { return Game.Obj(name).GetComponent<Text>().text; }

    [Fact]
    public void Jump_mode_jumps_twice_scores_the_gap_and_comes_back_after_dying()
    {
        Game.Start(5);
        Rigidbody2D body = Game.Obj("Jumper").GetComponent<Rigidbody2D>();
        Game.Run("click HomeShopScene.PlayButton");
        Game.Run("tap");
        Assert.True(body.velocity.y > 10f && body.velocity.x > 0f);
        Player.Wait(0.3f);
        Game.Run("tap");
        Assert.True(body.velocity.y > 10f);

        Assert.Contains("score 1 |", Game.Run("trigger Jumper Safe"));
        Assert.Contains("RESULTS", Game.Run("collide Jumper Die"));
        Assert.False(Game.Obj("Jumper").activeSelf);
        Assert.StartsWith("no contact", Player.Execute("trigger Jumper Safe"));
        Assert.Contains("score 1 |", Player.Status());
        Player.Wait(1.5f);
        Assert.True(Game.Obj("Jumper").activeSelf);
        Game.Run("collide Jumper Die");
        Assert.False(Game.Obj("Jumper").activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("bestscore5"));
    }

    [Fact]
    public void Agent_seven_splits_into_three_clones_and_agent_six_holds_the_poles()
    {
        Game.Start(5);
        Game.Run("click HomeShopScene.CharPrev");
        Game.Run("click GameScene.SetupLevel");
        Game.Run("tap");
        Game.Run("tap");
        Assert.False(Game.Obj("Jumper").activeSelf);
        Transform mode = Game.Obj("JumpMode").transform;
        var clones = Enumerable.Range(0, mode.childCount).Select(mode.GetChild).Where(t => t.gameObject.activeSelf && t.GetComponent<ZJCharacterClone>() != null).ToArray();
        Assert.Equal(3, clones.Length);
        Vector3 jumper = Game.Obj("Jumper").transform.position;
        Assert.All(clones, t => Assert.True(System.Math.Abs(t.position.x - jumper.x) < 3f && System.Math.Abs(t.position.y - jumper.y) < 3f));

        Game.Run("click HomeShopScene.CharPrev");
        Game.Run("click GameScene.SetupLevel");
        float y = Game.Obj("PolesManager").transform.localPosition.y;
        Player.Wait(0.5f);
        Assert.Equal(y, Game.Obj("PolesManager").transform.localPosition.y);

        // On an odd level the pipes swing from where each Reset puts them, one tween at a time.
        Game.Run("trigger Jumper Safe");
        Game.Run("click ZPolesManager.Reset");
        Player.Wait(0.25f);
        Game.Run("click ZPolesManager.Reset");
        Assert.InRange(Game.Obj("PoleTop").transform.localPosition.y, -0.1f, 0.1f);
    }

    [Fact]
    public void Home_shop_browses_with_wrapping_buys_plays_and_refuses()
    {
        Game.Start(0);
        Assert.Equal("AGENT 0", Text("AgentName"));
        Game.Run("click HomeShopScene.CharNext");
        Assert.Equal(new[] { "AGENT 1", "Agent number 1", "001", "BUY 10" }, new[] { Text("AgentName"), Text("AgentDesc"), Text("AgentNo"), Text("AgentPrice") });

        Game.Run("click HomeShopScene.PlayButton");
        Assert.Equal("Wrong", Game.Audio.lastClip.name);
        Assert.True(HomeShopScene.instance.m_isInHome);

        Game.Scene.AddCoins(15, false);
        Game.Run("click HomeShopScene.PlayButton");
        Assert.Equal(5, Game.Scene.GetCurrentCoins());
        Assert.Equal(2, HomeShopScene.instance.GetCurrentAgentUnlocked());
        Assert.False(HomeShopScene.instance.m_isInHome);
        Assert.Equal(20, Game.Scene.GetCurrentShopPrice());

        Game.Run("click HomeShopScene.CharPrev");
        Game.Run("click HomeShopScene.CharPrev");
        Assert.Equal("AGENT 7", Text("AgentName"));
        Game.Run("click HomeShopScene.CharNext");
        Assert.Equal("AGENT 0", Text("AgentName"));
        Game.Run("click HomeShopScene.PlayButton");
        Assert.False(Game.Obj("HomeShop").activeSelf);
    }

    [Fact]
    public void Loading_dots_cycle()
    {
        Game.Start(0);
        string Lit() { return string.Concat(Enumerable.Range(1, 3).Select(i => Game.Obj("LoadingDot" + i).GetComponent<Image>().sprite.name == "DotLit" ? i.ToString() : "")); }
        string first = Lit();
        Player.Wait(0.75f);
        string second = Lit();
        Player.Wait(0.7f);
        Assert.Equal(new[] { "1", "2", "3" }, new[] { first, second, Lit() });
    }

    [Fact]
    public void Unlock_popup_buys_the_bird_shows_it_and_plays_with_it()
    {
        Game.Start(0, ("coins", 50));
        Game.Run("key P");
        Assert.True(Game.Obj("UnlockPopup").activeInHierarchy);
        Assert.Equal(new[] { "1 FLIPS", "UNLOCK NOW!" }, new[] { Text("UnlockPrice"), Text("UnlockTitle") });

        Game.Run("click ZUnlockManager.UnlockBirdAnim");
        Assert.Equal(40, Game.Scene.GetCurrentCoins());
        Assert.Equal(1, PlayerPrefs.GetInt("birdbought1"));
        Assert.True(Game.Obj("UnlockItem1").activeSelf && !Game.Obj("UnlockItem0").activeSelf);
        Player.Wait(1.6f);
        Assert.Equal("UNLOCKED!", Text("UnlockTitle"));
        Player.Wait(3.2f);
        Assert.True(Game.Obj("UnlockPlayButton").activeSelf);

        Game.Run("click ZUnlockManager.PlayFromUnlock");
        Assert.False(Game.Obj("UnlockPopup").activeSelf);
        Assert.Equal(1, Game.Scene.m_birdType);
        Assert.Same(Game.Scene.m_listAgents[1], Game.Scene.GetCurrentShopBird());
        Game.Run("click ZUnlockManager.CloseButton");
        Assert.False(Game.Obj("Shop").activeSelf);
    }

    [Fact]
    public void Swooper_moves_by_state_poops_scores_hits_and_dies()
    {
        Game.Start(0);
        MTCharacter swooper = Game.Obj("Swooper").GetComponent<MTCharacter>();
        Rigidbody2D body = swooper.GetComponent<Rigidbody2D>();
        Assert.Equal(MTCHAR_STATES.IDLE, swooper.m_currentState);

        Game.Run("click MTCharacter.Reset");
        Player.Wait(0.5f);
        Assert.Equal(MTCHAR_STATES.POOPRUN, swooper.m_currentState);
        Assert.True(swooper.transform.localPosition.y < 3f);
        Game.Run("click MTCharacter.Run");
        Assert.True(body.velocity.x < 0);
        Game.Run("click MTCharacter.RunStraight");
        Assert.Equal(MTCHAR_STATES.RUNSTRAIGHT, swooper.m_currentState);
        Game.Run("click MTCharacter.Swoop");
        Assert.Equal(-22f, body.velocity.y);
        Game.Run("click MTCharacter.Success");
        Assert.Equal(MTCHAR_STATES.SUCCESS, swooper.m_currentState);

        Game.Run("click MTCharacter.Poop");
        GameObject poop = GameObject.Find("Poop(Clone)");
        Assert.Same(Game.Obj("PoopRoot").transform, poop.transform.parent);
        Assert.Equal(new Vector3(0.7f, 0.7f, 0.7f), poop.transform.localScale);

        Game.Obj("Enemy").transform.position = swooper.transform.position + new Vector3(-0.2f, 0, 0);
        Assert.Contains("score 2 |", Game.Run("collide Swooper Enemy"));
        Assert.Equal(MTCHAR_STATES.SWOOPUP, swooper.m_currentState);
        Game.Obj("Enemy").transform.position = swooper.transform.position + new Vector3(3, 0, 0);
        Game.Run("click MTCharacter.Swoop");
        Assert.Contains("score 3 |", Game.Run("collide Swooper Enemy"));

        Game.Run("click MTCharacter.Die");
        Assert.Equal(MTCHAR_STATES.DIE, swooper.m_currentState);
        Assert.False(swooper.GetComponent<CircleCollider2D>().enabled);
    }

    [Fact]
    public void Miss_checker_and_projectile_end_the_run()
    {
        Game.Start(0);
        Assert.Contains("RESULTS", Game.Run("collide MissChecker Arrow"));
        Assert.False(Game.Obj("Arrow").activeSelf);

        Game.Run("click GameScene.SetupLevel");
        Assert.Contains("RESULTS", Game.Run("collide Projectile Die"));
        Game.Run("click GameScene.SetupLevel");
        Assert.StartsWith("no contact", Player.Execute("collide Projectile Die"));
        Assert.Contains("IDLE", Player.Status());
    }
}
