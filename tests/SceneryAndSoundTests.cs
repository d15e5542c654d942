using System.Linq;
using UnityEngine;
using Xunit;

public class SceneryAndSoundTests
{
    [Fact]
    public void Stage_blocks_and_block_place_their_parts_at_random()
    {
        Game.Start(0);
        GameObject generic = GameObject.Find("Block(Clone)");
        Transform bush = Game.Field<Transform[]>(generic.GetComponent<StageBlock_Generic>(), "m_BlockObjects")[0];
        Assert.Equal(new Vector2(38.2f, -42), (Vector2)bush.localPosition);
        foreach (StageBlock_Generic placed in Object.FindObjectsOfType<StageBlock_Generic>())
            Assert.InRange(Game.Field<Transform[]>(placed, "m_BlockObjects")[0].localPosition.z, -92f, -30f);
        Assert.StartsWith("House", Game.Field<Renderer>(generic.GetComponent<StageBlock_Generic>(), "m_HouseObjectRenderer").material.name);

        StageBlock_FPS shop = ZSingleton<ZObjectMgr>.Instance.Spawn2D("ShopBlock", Vector2.zero).GetComponent<StageBlock_FPS>();
        Transform trash = Game.Field<Transform>(shop, "m_TrashCan");
        Assert.True(!trash.gameObject.activeSelf || trash.localPosition.x == -31.7f || trash.localPosition.x == 25.9f);
        Renderer[] cars = Game.Field<Renderer[]>(shop, "m_Cars");
        foreach (Renderer car in cars.Where(c => c.gameObject.activeSelf))
            Assert.InRange(car.transform.localPosition.x, -30f, 30f);

        Block block = Game.Obj("Block").GetComponent<Block>();
        Assert.Equal(38.2f, block.m_objectBushRight.transform.localPosition.x);
        Assert.Contains(Game.Obj("BlockHouse").GetComponent<Renderer>().material.name, new[] { "HouseRed", "HouseGreen", "HouseBlue" });
    }

    [Fact]
    public void Animators_move_turn_scale_and_fade_over_time()
    {
        Game.Start(0);
        Transform T(string name) { return Game.Obj(name).transform; }
        Vector3 mover = T("CityFore").localPosition, jumper = T("ZJumper").localPosition, poles = T("PolesManager").localPosition;
        Game.Obj("Flappy").GetComponent<FDGamesceneFlappy>().m_listParallax[0].StartParallax();
        Vector3 hills = T("FlappyHills").localPosition;
        float turned = T("ZRotator").localEulerAngles.z;
        Player.Wait(0.5f);

        Assert.InRange(T("Rotator").localEulerAngles.z, 1f, 30f);
        Assert.Equal(turned + 45f, T("ZRotator").localEulerAngles.z, 1);
        Assert.NotEqual(mover, T("CityFore").localPosition);
        Assert.InRange(T("ZNoiser").localPosition.x, -1.5f, 1.5f);
        Assert.NotEqual(Vector3.one, T("ZScaler").localScale);
        Assert.NotEqual(jumper, T("ZJumper").localPosition);
        Assert.NotEqual(0f, T("ZObjectAnimator").localEulerAngles.z);
        Assert.NotEqual(poles, T("PolesManager").localPosition);
        Assert.True(T("FlappyHills").localPosition.x < hills.x);

        Game.Obj("Flappy").GetComponent<FDGamesceneFlappy>().m_listParallax[0].Reset();
        Assert.Equal(hills, T("FlappyHills").localPosition);

        GameObject firework = ZSingleton<ZObjectMgr>.Instance.Spawn2D("Firework", Vector2.zero);
        Player.Wait(0.5f);
        Assert.True(firework.activeSelf);
        Player.Wait(0.6f);
        Assert.False(firework.activeSelf);
    }

    [Fact]
    public void Sound_goes_through_the_audio_manager_with_its_pitch()
    {
        Game.Start(0);
        Game.Run("tap");

        Assert.Equal("Flap", Game.Audio.lastClip.name);
        Assert.InRange(Game.Audio.pitch, 0.9f, 1.1f);
    }
}
