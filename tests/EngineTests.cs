using UnityEngine;
using Xunit;

/// <summary>The frame the scripts run in: a bullet on the stand-in's physics hurting a HealthSystem, and a level scene stepped.</summary>
public class EngineTests
{
    [Fact]
    public void BulletHitsHealthSystemOnTheEnemyLayerOfItsMask()
    {
        var host = TestScene.Open("Level1", f =>
        {
            Build.Ground("Floor", -20, -1, 20, 0);
            var target = f.Enemy<Enemy1SM>("Target", 6);
            target.enabled = false;
            target.bulletPrefab = f.BulletPrefab;
        });
        var player = GameManager.instance.PlayerHealthSystem;
        var bullet = Object.Instantiate(TestScene.Find<Enemy1SM>().bulletPrefab, new Vector3(3, 1, 0), Quaternion.identity);
        bullet.GetComponent<Rigidbody2D>().velocity = new Vector2(-20, 0);
        host.Wait(20);
        Assert.Equal(95, player.currentHealth);
        Assert.True(bullet == null);
        Assert.Equal(95, UIManager.instance.HealthBar.GetComponent<UnityEngine.UI.Slider>().value);
    }

    [Fact]
    public void LevelSceneOpensAndRunsItsFrames()
    {
        var host = TestScene.Open("Level1");
        host.Wait(60);
        Assert.Equal("Level1", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal(2, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(61 / 60f, Time.time, 3);
        Assert.Contains("state Grounded/Idle", host.State());
        // Two fires wear the building down by 1 a second each.
        Assert.Equal(98f, (float)BuildingManager.Instance.BuildingController.Get("_resistance"));
    }
}
