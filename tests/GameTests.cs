/*
 * These tests drive the game through Program.Setup and Program.Run as typed commands would, then
 * find objects by name in Engine.roots. Start sets the time zone so the local clock reads the
 * wanted hour, lets the splash give way to the menu and clicks a menu button. All and One search
 * whole trees, inactive objects included, unlike the printed screen.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in is static state, so these run one at a time, each from Program's own setup.
public class GameTests
{
    static void Hour(int hour)
    {
        // The offset falls in -12 to 11. For example, for hour 7 at 22 UTC, (7 - 22) % 24 is -15,
        // +36 gives 21, and -12 gives 9, so the local time is UTC+9, hour 7.
        int offset = ((hour - DateTime.UtcNow.Hour) % 24 + 36) % 24 - 12;
        // Etc zone names invert the sign, so UTC+9 is Etc/GMT-9. ClearCachedData makes the local
        // zone be read again.
        Environment.SetEnvironmentVariable("TZ", "Etc/GMT" + (offset > 0 ? "-" : "+") + Math.Abs(offset));
        TimeZoneInfo.ClearCachedData();
    }

    static void Start(int hour, string click = "NovoJogo")
    {
        Hour(hour);
        Program.Setup();
        // The BGM is taken before the menu loads, to check that the same object survives the load.
        Transform bgm = One("BGM");
        // After 1.9 s the splash is still up. By 2.1 s the menu has loaded.
        Program.Run("wait 1.9");
        Assert.Equal(0, Engine.scene);
        Program.Run("wait 0.2");
        Assert.Equal(1, Engine.scene);
        Assert.Equal(bgm, One("BGM"));
        Program.Run("click " + click);
    }

    static GameObject[] Tree(GameObject g) => g.transform.Cast<Transform>().SelectMany(t => Tree(t.gameObject)).Prepend(g).ToArray();

    static GameObject[] All(string name) => Engine.roots.SelectMany(Tree).Where(g => g.name == name).ToArray();

    static Transform One(string name) => All(name).Single().transform;

    /// <summary>
    /// The copy is awoken and enabled at once, so its scripts have set it up before the next frame.
    /// </summary>
    static GameObject Shot(float x, float y, float angle) => (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Particle"), new Vector3(x, y), Quaternion.Euler(0f, 0f, angle));

    [Fact]
    public void TheSplashOpensTheMenuAfterTwoSecondsKeepingItsMusic() => Start(12);

    [Fact]
    public void DayAndNightPickMusicBackgroundDialogueCannonAndCredits()
    {
        // Hours 7 and 19 pick the day set, and 6 and 20 the night set. The credits art stays dia
        // up to hour 20 and turns noite at 21.
        foreach ((int hour, string day, string when, string credits) in new[] { (7, "dia", "Dia", "dia"), (19, "dia", "Dia", "dia"), (6, "noite", "Noite", "dia"), (20, "noite", "Noite", "dia"), (21, "noite", "Noite", "noite") })
        {
            Start(hour);
            Program.Run("wait 1");
            Assert.Single(All("BGM" + when + "(Clone)"));
            Assert.Single(All(day + "fundo(Clone)"));
            Assert.Single(All("dialogo" + when + "(Clone)"));
            Program.Run("click Jogar");
            Assert.Single(All(day + "canhao(Clone)"));
            Program.Run("click Menu");
            Program.Run("click Creditos");
            Assert.Single(All(credits + "(Clone)"));
        }
        Start(12, "Continuar");
        // The clock moves to midnight mid-game. One frame later, the music must have switched to
        // the night clone and the day clone must be gone.
        Hour(0);
        Program.Run("wait 0.02");
        Assert.Single(All("BGMNoite(Clone)"));
        Assert.Empty(All("BGMDia(Clone)"));
    }

    [Fact]
    public void NewGameHidesTheMenuGlidesTheTitleAndOpensTheDialogueThenTheGame()
    {
        Start(12);
        // Once NovoJogo is clicked the menu buttons are no longer shown, so Run refuses the click.
        Assert.Contains("no button", Program.Run("click Creditos"));
        Assert.Equal("gordon2", One("Gordon").GetComponent<SpriteRenderer>().sprite.name);
        Program.Run("wait 0.5");
        Assert.True(One("Titulo").position.y > 2.5f);
        Assert.Empty(All("dialogoDia(Clone)"));
        Program.Run("wait 0.5");
        // After one second the title has risen to 5.6 and the menu has moved off to x -12.
        Assert.Equal(5.6f, One("Titulo").position.y, 2);
        Assert.Equal(-12f, One("Menu").position.x, 1);
        Assert.Equal(One("Spot").position, One("dialogoDia(Clone)").position);
        Program.Run("click Jogar");
        Assert.Equal(2, Engine.scene);
    }

    [Fact]
    public void ButtonsOpenTheGameTheCreditsAndTheMenu()
    {
        Start(12, "Creditos");
        // The null entry makes "click " a single word, which gets only the usage line and runs no
        // frame, so it just confirms that Start left the credits open.
        foreach ((string button, int scene) in new[] { (null, 3), ("Menu", 1), ("Continuar", 2), ("Reiniciar", 2), ("Menu", 1) })
        {
            Program.Run("click " + button);
            Assert.Equal(scene, Engine.scene);
        }
    }

    [Theory]
    [InlineData("key Space")]
    [InlineData("click Alerta")]
    public void TheCannonTurnsAndFiresOneParticlePerExitOnce(string fire)
    {
        Start(12, "Continuar");
        // Holding LeftArrow for ten frames turns the cannon to 25°.
        Program.Run("key LeftArrow 0.2");
        Assert.Equal(25f, One("Canhao").rotation.eulerAngles.z, 1);
        // Firing twice still gives three particles, one per exit, so the second command adds none.
        Program.Run(fire);
        Program.Run(fire);
        Transform[] exits = One("Canhao").Cast<Transform>().Where(t => t.CompareTag("ShootExit")).ToArray();
        GameObject[] shots = All("Particle(Clone)");
        Assert.Equal(3, shots.Length);
        for (int i = 0; i < 3; i++)
        {
            Assert.Equal(exits[i].rotation.eulerAngles.z, shots[i].transform.rotation.eulerAngles.z);
            Assert.Equal(exits[i].up.x * 15f, shots[i].GetComponent<Rigidbody2D>().velocity.x, 3);
        }
    }

    [Fact]
    public void AnAtomExplodesAfterItsDelayAndGoesWhenItsSoundEnds()
    {
        Start(12, "Continuar");
        Atomo atom = All("Atomo")[0].GetComponent<Atomo>();
        Program.Run("key Space");
        // Three seconds in, the atom still has its four exits. Half a second later they are gone
        // and four particles fly near it at speed 3.
        Program.Run("wait 3");
        Assert.Equal(4, atom.transform.Cast<Transform>().Count());
        Program.Run("wait 0.5");
        Assert.Empty(atom.transform.Cast<Transform>());
        GameObject[] shots = All("Particle(Clone)").Where(p => Vector3.Distance(p.transform.position, atom.transform.position) < 2.5f).ToArray();
        Assert.Equal(4, shots.Length);
        Assert.All(shots, p => Assert.Equal(3f, Vector3.Distance(p.GetComponent<Rigidbody2D>().velocity, new Vector3(0f, 0f)), 3));
        Program.Run("wait 1");
        // One more second lets the atom's one-second sound end, after which the atom is destroyed.
        Assert.False(atom);
    }

    [Fact]
    public void AParticleDiesOnItsFifteenthContactAndOffScreen()
    {
        Start(12, "Continuar");
        // At -90° its up points right, toward the right wall. The other shot at 0° flies up past
        // the top edge and dies once invisible.
        GameObject wall = Shot(7f, -2f, -90f);
        GameObject up = Shot(-7f, 4f, 0f);
        // Starting the count at 13 makes the next two contacts its fourteenth and fifteenth.
        wall.GetComponent<Particula>().countCollision = 13;
        Program.Run("wait 0.3");
        Assert.False(up);
        // The first contact was the right wall, which reversed its x speed.
        Assert.True(wall.GetComponent<Rigidbody2D>().velocity.x < 0f);
        Program.Run("wait 1.3");
        // In this time it crosses to the left wall near x -8.9, its fifteenth contact.
        Assert.False(wall);
    }

    [Fact]
    public void TheCollectorCountsParticlesAndIgnoresOtherObjects()
    {
        Start(12, "Continuar");
        // Both fall into the collector within two frames, but only the Particle-tagged one is
        // counted and removed.
        GameObject shot = Shot(-6f, -4.2f, 180f);
        GameObject rock = Shot(6f, -4.2f, 180f);
        rock.tag = "Untagged";
        Program.Run("wait 0.04");
        Assert.False(shot);
        Assert.True(rock);
        Assert.Equal(1, One("Coletor").GetComponent<ContadorDePontos>().atingidos);
    }

    [Fact]
    public void ThePoolTurnsOnItsFirstInactiveParticleUntilNoneIsLeft()
    {
        Program.Setup();
        ParticlePool pool = new GameObject("Pool").AddComponent<ParticlePool>();
        // The count is set before the first frame, so the pool's start-up scripts see 2.
        pool.pooledParticles = 2;
        Program.Run("wait 0.02");
        GameObject[] particles = All("Particle(Clone)");
        Assert.All(particles, p => Assert.False(p.activeInHierarchy));
        pool.Shoot(new Vector3(1f, 2f), Quaternion.Euler(0f, 0f, 90f));
        // Only the first inactive particle is turned on. Turned 90°, its up is (-1, 0), so its
        // velocity x is -15.
        Assert.Equal(new[] { true, false }, particles.Select(p => p.activeInHierarchy));
        Assert.Equal(-15f, particles[0].GetComponent<Rigidbody2D>().velocity.x, 3);
        pool.Shoot(new Vector3(3f, 2f), Quaternion.identity);
        pool.Shoot(new Vector3(5f, 2f), Quaternion.identity);
        // With none left inactive, the third Shoot moves nothing, and the positions stay 1 and 3.
        Assert.Equal(new[] { 1f, 3f }, particles.Select(p => p.transform.position.x));
    }
}
