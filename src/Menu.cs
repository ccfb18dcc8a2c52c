using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The menu scene's receiver for bouton: boosts and level loading.
/// </summary>
public class Menu : MonoBehaviour
{
    public static Menu me;

    public bool igot;
    public bool isloading;

    public enum Boost_type { speed, nitro }
    public enum Money_type { money, wood }

    void Awake()
    {
        me = this;
    }

    public void Boost(Boost_type t)
    {
        if (t == Boost_type.speed)
        {
            GameManager.me.perso[GameManager.me.inperso].speed += 1;
        }
        else
        {
            GameManager.me.perso[GameManager.me.inperso].nitro += 1;
        }
    }

    public void Golevel(string scene)
    {
        isloading = true;
        SceneManager.LoadScene(scene);
    }

    /// <summary>
    /// Scene 0 is the menu, so every numbered level plays in scene 1.
    /// </summary>
    public IEnumerator GolevelNumber(int n)
    {
        GameManager.me.inlevel = n;
        isloading = true;
        SceneManager.LoadScene(1);
        yield break;
    }
}
