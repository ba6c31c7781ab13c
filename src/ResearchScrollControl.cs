/*
 * A Unity component that forwards its Awake, Start and Update calls to a helper resolved from the
 * IoC container in Awake. It passes itself each time, so the helper can reach the Origin and
 * Target scroll views.
 */
using System;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;
using Object = UnityEngine.Object;

public class ResearchScrollControl : MonoBehaviour
{
    public UIScrollView Origin;
    public UIScrollView Target;

    void Awake()
    {
        _helper = IoCSetup.Resolve<IResearchScrollControlHelper>();
        _helper.Awake(this);
    }

    void Start()
    {
        _helper.Start(this);
    }

    void Update()
    {
        _helper.Update(this);
    }

    private IResearchScrollControlHelper _helper;
}
