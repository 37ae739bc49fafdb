/*
 * A modal view controller that keeps the base Start behaviour and ignores button presses.
 */
using System;
using Ionic.Zip;
using System.Security.AccessControl;
using PelroDor.REST.Functions;
using PelroDor.REST.Requests;
using PelroDor.REST.Responses;
using PelroDor.Services;
using PelroDor.Services.RESTService;
using UnityEngine;

namespace PelroDor.UI.ViewControllers
{
    public class StoreViewController : ModalViewController
    {
        protected override void Start()
        {
            base.Start();
        }


        protected override void OnButtonPressed(object sender, EventArgs e)
        {
        }
    }
}
