using System.Linq;
using UnityEngine;
using Xunit;

public class FlappyModesTests
{
    static readonly string[] DeathMessages = { "Ouch", "Woops", "Oh!", "Noo!", "Waaa" };

    [Fact]
    public void Start_loads_the_saved_mode_bird_and_coins_and_unloads_the_others()
    {
        Game.Start(3, ("currentBird", 1), ("coins", 25), ("bestscore3", 7));

        Assert.Equal("mode 3 FDGamesceneExtremeMode | IDLE | score 0 | BEST 7 | coins 25 | message ", Player.Status());
        Assert.Equal(1, Game.Scene.m_birdType);
        Assert.True(Game.Obj("ExtremeMode").activeSelf);
        Assert.False(Game.Obj("Flappy").activeSelf);
        Assert.False(Game.Obj("LevelMode").activeSelf);
        Assert.Equal(5, Game.Poles().Length);
    }

    [Fact]
    public void Flappy_run_scores_dies_keeps_the_best_and_starts_again()
    {
        Game.Start(0);
        Game.Run("tap");
        Assert.Equal(RigidbodyType2D.Dynamic, Game.Obj("Bird").GetComponent<Rigidbody2D>().bodyType);
        Assert.True(Game.Obj("Bird").GetComponent<Rigidbody2D>().velocity.y > 0);
        Light light = Game.Obj("FlappyLight").GetComponent<Light>();
        PoleObject first = Game.Poles()[0];

        Assert.Contains("score 1 |", Game.Run("trigger Bird Coin"));
        Assert.True(first.isHit);
        Assert.Equal(6, Game.Poles().Length);
        for (int i = 0; i < 4; i++) Game.Scene.Score(1);
        Assert.Equal(Game.Field<System.Collections.Generic.List<Color>>(Game.Obj("Flappy").GetComponent<FDGamesceneFlappy>(), "m_listCameraColors")[1], light.color);

        Assert.Contains("RESULTS | score 5 | BEST 0", Game.Run("collide Bird Enemy"));
        Assert.Contains(Game.Message(), DeathMessages);
        Assert.Equal(5, PlayerPrefs.GetInt("bestscore0"));

        Assert.Contains("IDLE | score 0 | BEST 5", Game.Run("click GameScene.SetupLevel"));
        Assert.Equal(RigidbodyType2D.Kinematic, Game.Obj("Bird").GetComponent<Rigidbody2D>().bodyType);
    }

    [Fact]
    public void Best_score_only_rises()
    {
        Game.Start(0, ("bestscore0", 3));
        Game.Run("tap");
        Game.Run("trigger Bird Coin");
        Game.Run("collide Bird Floor");

        Assert.Equal(3, PlayerPrefs.GetInt("bestscore0"));
        Assert.Contains("BEST 3", Game.Run("click GameScene.SetupLevel"));
    }

    [Fact]
    public void Taps_are_ignored_while_unlocking()
    {
        Game.Start(0);
        Game.Scene.m_isUnlocking = true;
        Game.Run("tap");

        Assert.Equal(RigidbodyType2D.Kinematic, Game.Obj("Bird").GetComponent<Rigidbody2D>().bodyType);
    }

    [Fact]
    public void Perspective_mode_colours_the_next_pipe_moves_clouds_fades_scored_poles_and_hides_shop_blocks()
    {
        Game.Start(1);
        PoleObject[] poles = Game.Poles();
        Color Mark(PoleObject p) { return p.m_objectScore1.GetComponent<Renderer>().material.color; }
        Assert.Equal(Color.white, Mark(poles[0]));
        Assert.NotEqual(Color.white, Mark(poles[1]));
        Assert.True(GameObject.Find("Block(Clone)").activeInHierarchy);
        Assert.Null(GameObject.Find("ShopBlock(Clone)"));

        Transform clouds = Game.Obj("Clouds").transform;
        float idle = clouds.position.x;
        Player.Wait(0.5f);
        Assert.Equal(idle, clouds.position.x);
        Game.Run("tap");
        Player.Wait(0.5f);
        Assert.True(clouds.position.x < idle);

        Game.Run("trigger Bird Coin");
        Assert.Equal(Color.white, Mark(poles[1]));
        Player.Wait(0.5f);
        Assert.True(Game.Field<Renderer[]>(poles[0], "m_RendererComponents")[0].material.color.a < 1f);
        Assert.False(poles[0].m_objectScore1.activeSelf);
        // The fade ends: a pole spawned again stays opaque.
        Player.Wait(1.5f);
        poles[0].Spawn(0, 0);
        Player.Wait(0.1f);
        Assert.Equal(1f, Game.Field<Renderer[]>(poles[0], "m_RendererComponents")[0].material.color.a);

        // Past the pool's hundred poles, a pole comes out afresh, not still fading.
        for (int i = 0; i < 105; i++)
        {
            Game.Obj("Bird").transform.position = Game.Poles().First(p => !p.isHit).transform.position;
            Game.Run("trigger Bird Coin");
        }
        Assert.Equal(1f, Game.Field<Renderer[]>(Game.Poles().First(p => !p.isHit), "m_RendererComponents")[0].material.color.a);
    }

    [Fact]
    public void Level_mode_counts_pipes_down_flags_the_last_and_goes_on_to_a_longer_level()
    {
        Game.Start(2);
        Assert.Contains("score 1 |", Game.Run("tap"));
        PoleObject last = Game.Poles().Single();
        Assert.True(Game.Field<GameObject[]>(last, "m_flagObjects")[0].activeSelf);

        Assert.Contains("score 0 |", Game.Run("trigger Bird Coin"));
        bool success = false, fireworks = false, levelShown = false;
        for (int frame = 0; frame < 900 && !Player.Status().Contains("BEST 1"); frame++)
        {
            Host.Frame(Player.FrameTime);
            success |= Game.Message() == "SUCCESS!";
            fireworks |= GameObject.Find("Firework(Clone)") != null;
            levelShown |= Player.Status().Contains("score 2 | LEVEL");
        }

        Assert.True(success && fireworks && levelShown);
        Assert.Contains("IDLE | score 0 | BEST 1", Player.Status());
        Assert.Contains("score 2 |", Game.Run("tap"));
        Assert.Equal(2, Game.Poles().Length);
    }

    [Fact]
    public void Level_mode_numbers_its_poles_and_flags_only_the_last()
    {
        Game.Start(2, ("bestscore2", 3));
        PoleObject[] poles = Game.Poles();

        Assert.Equal(4, poles.Length);
        Assert.Equal(new[] { "3", "2", "1" }, poles.Take(3).Select(p => Game.Field<UnityEngine.UI.Text[]>(p, "m_PositionTexts")[0].text));
        Assert.Equal(new[] { false, false, false, true }, poles.Select(p => Game.Field<GameObject[]>(p, "m_flagObjects")[0].activeSelf));
        Assert.NotNull(GameObject.Find("BirdTree(Clone)"));
        Assert.Equal(4, Game.Scene.LevelMode_GetPipesLeft);
    }

    [Fact]
    public void Extreme_mode_scrolls_the_volcano_and_shows_the_level_every_ten_points()
    {
        Game.Start(3);
        Transform volcano = Game.Obj("Volcano").transform;
        float start = volcano.position.x;
        Game.Run("tap");
        Player.Wait(0.5f);
        Assert.True(volcano.position.x < start);

        for (int i = 0; i < 10; i++) Game.Scene.Score(1);
        Assert.Equal("LEVEL 2", Game.Message());
        Player.Wait(2.1f);
        Assert.Equal("", Game.Message());
    }

    [Fact]
    public void Extreme_flappy_follows_the_score_with_the_background_colour()
    {
        Game.Start(4);
        var colors = Game.Field<System.Collections.Generic.List<Color>>(Game.Obj("ExtremeFlappy").GetComponent<FDExtremeFlappy>(), "m_listCameraColors");
        Color normal;
        ColorUtility.TryParseHtmlString("#87F8F3FF", out normal);
        Assert.Equal(normal, Camera.main.backgroundColor);

        Game.Run("tap");
        for (int i = 0; i < 5; i++) Game.Scene.Score(1);
        Assert.Equal(colors[1], Camera.main.backgroundColor);
        for (int i = 0; i < 5; i++) Game.Scene.Score(1);
        Assert.Equal("LEVEL 2", Game.Message());
    }

    [Fact]
    public void Bird_type_picks_the_flap_and_a_coin_flies_to_the_bar()
    {
        Game.Start(0, ("currentBird", 1));
        Rigidbody2D body = Game.Obj("Bird").GetComponent<Rigidbody2D>();
        Game.Run("tap");
        Assert.Equal(100f, body.velocity.x);
        Assert.InRange(body.velocity.y, 230f, 250f);
        Player.Wait(0.35f);
        Assert.Equal(120f, Game.Obj("Bird").transform.localEulerAngles.z, 1);

        while (GameObject.FindGameObjectsWithTag("Cat").Length == 0) Game.Scene.Score(1);
        int coins = GameObject.FindGameObjectsWithTag("Cat").Length;
        Game.Run("trigger Bird Cat");
        Assert.StartsWith("no contact", Player.Execute("trigger Bird Cat"));
        Player.Wait(0.5f);
        Assert.Equal(1, Game.Scene.GetCurrentCoins());
        Assert.Equal(coins - 1, GameObject.FindGameObjectsWithTag("Cat").Length);
    }

    [Fact]
    public void A_flat_bird_is_flattened_by_the_floor()
    {
        Game.Start(0, ("currentBird", 2));
        Game.Run("tap");
        Game.Run("collide Bird Floor");

        Assert.InRange(Game.Obj("Bird").transform.localScale.y, 0.3f, 0.5f);
        Assert.Equal(GAME_STATE.RESULTS, Game.Scene.m_eState);
    }

    [Fact]
    public void Poles_take_colour_and_gap_then_flash_when_scored()
    {
        Game.Start(0);
        PoleObject pole = Game.Poles()[0];
        Assert.Equal("PipeGreen", Game.Field<Renderer[]>(pole, "m_RendererComponents")[0].material.name);
        Assert.Equal(0.44f + 0.24f, pole.m_topPipeObject.transform.localPosition.y, 4);
        Assert.Equal(-1.77f - 0.24f, pole.m_bottomPipeObject.transform.localPosition.y, 4);

        Game.Run("tap");
        Game.Run("trigger Bird Coin");
        Player.Wait(0.25f);
        Assert.Equal(pole.m_colorScore, pole.m_objectScore1.GetComponent<Renderer>().material.color);
        Assert.True(Game.Scene.m_particleScore1.particleCount >= 15);
    }

    [Fact]
    public void A_moving_pole_waits_for_its_activation_checker()
    {
        Game.Start(0);
        PoleObject pole = Game.Poles()[1];
        pole.Behavior_GapMoving();
        float y = pole.transform.position.y;
        Player.Wait(0.5f);
        Assert.Equal(y, pole.transform.position.y);

        GameObject checker = pole.m_objectActivationChecker;
        checker.SendMessage("OnTriggerEnter2D", Game.Obj("Bird").GetComponent<Collider2D>());
        Player.Wait(0.5f);
        Assert.NotEqual(y, pole.transform.position.y);
    }

    [Fact]
    public void Pools_hand_out_their_own_copies_in_turn()
    {
        Game.Start(0);
        ZObjectMgr pools = ZSingleton<ZObjectMgr>.Instance;
        GameObject a = pools.Spawn2D("Coin", new Vector2(1, 2));
        GameObject b = pools.Spawn2D("Coin", Vector2.zero);
        Assert.NotSame(a, b);
        Assert.True(a.activeSelf && b.activeSelf);
        Assert.Equal(new Vector2(1, 2), (Vector2)a.transform.position);
        for (int i = 0; i < 58; i++) pools.Spawn2D("Coin", Vector2.zero);
        Assert.Same(a, pools.Spawn2D("Coin", Vector2.zero));

        PoleObject[] poles = Game.Poles();
        Assert.NotSame(poles[0].m_topPipeObject, poles[1].m_topPipeObject);
        Assert.Same(poles[0].transform, poles[0].m_topPipeObject.transform.parent);
    }

    [Fact]
    public void Mode_select_shows_each_best_highlights_the_mode_and_changes_it()
    {
        Game.Start(0, ("bestscore2", 4));
        Game.Run("open ModeSelect");
        Assert.Equal("BEST 4", Game.Obj("ModeBest2").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal(new Color(1, 0.8f, 0), Game.Obj("ModeImage0").GetComponent<UnityEngine.UI.Image>().color);
        Assert.Equal(Color.white, Game.Obj("ModeImage2").GetComponent<UnityEngine.UI.Image>().color);
        Player.Wait(0.35f);
        Game.Run("close ModeSelect");
        Game.Run("open ModeSelect");
        Assert.InRange(Game.Obj("ModeEntry0").transform.localScale.x, 1f, 1.005f);

        Assert.Contains("mode 2 FDGamesceneLevelMode | IDLE | score 0 | BEST 4", Game.Run("click GameScene.ChangeMode 2"));
        Assert.False(Game.Obj("Flappy").activeSelf);
        Assert.True(Game.Obj("LevelMode").activeSelf);
        Assert.Equal(2, PlayerPrefs.GetInt("currentMode"));
    }
}
