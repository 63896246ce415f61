/*
 * Base for the scene tests: the constructor resets shared static state before each test, Do passes
 * command lines to Host one by one, and Find and Get look objects up by name.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

// Each test starts from an empty engine, no saved choices and no reachable catalog server.
public abstract class SceneTest
{
    protected readonly StringWriter log = new();

    protected SceneTest()
    {
        foreach (var g in Engine.objects.ToArray()) Object.Destroy(g);
        File.Delete("PlayerPrefs.txt");
        Time.timeScale = 1;
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:9");
        // Console output goes to log so that tests can check what the stubs printed.
        Console.SetOut(log);
    }

    protected static void Do(params string[] lines)
    {
        foreach (var line in lines) Host.Command(line);
    }

    protected static GameObject Find(string name) => Host.Find(name);
    protected static T Get<T>(string name) where T : class => Host.Find(name).GetComponent<T>();
}
