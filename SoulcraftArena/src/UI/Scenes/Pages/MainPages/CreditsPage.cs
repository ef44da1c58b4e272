/*
 * Shows an automatically scrolling credits list on the right with an info card on the left. Open
 * fills the credits card only when it is empty, resets it and starts a pause of 2 units.
 * UpdateControl counts that pause down by Time.TickDelta. While the pause runs, Draw only draws
 * the page. After it ends, Draw moves ScrollValue down by 0.05 per unit of RenderDelta whenever
 * the card is not already moving. At -MaxScrollValue it jumps back to 0 and starts a new pause.
 * For example, if RenderDelta is measured in seconds, a MaxScrollValue of 1 takes 20 seconds per
 * pass.
 */
using System;
using Delta.Engine;
using Delta.UserInterface;
using Delta.UserInterface.Base;
using Delta.UserInterface.Controls;
using Delta.Utilities.Helpers.Preloading;
using SoulcraftArena.UI.Cards;
using Delta.UserInterface.I18n;
using Soulcraft.PushNotifications.Android;

namespace SoulcraftArena.UI.Scenes.Pages.MainPages
{
	[UICache]
	public class CreditsPage : BaseMainPage, ISettingDetails
	{
		public string BigDetailMaterialName
		{
			get { return "LargepicCreditsIcon"; }
		}

		public string DetailHeaderLocaIdentifier
		{
			get { return "credits_title"; }
		}

		public string DetailDescriptionLocaIdentifier
		{
			get { return "credits_desc"; }
		}

		public CreditsPage() : this(false) { }

		public CreditsPage(bool constructFromContent) : base(constructFromContent)
		{
			MenuVisbilityFlags = TopMenuFlags.BackButton | TopMenuFlags.TopMenu | TopMenuFlags.TopMenuBackground;
			ButtonVisibilityFlags = ButtonFlags.None;
			ShowFilterControl = false;

			PreviousPage = typeof(SettingsPage);
		}

		/// <summary>
		/// The info card goes into the left panel and the credits card into the right panel, and
		/// both are visible from the start.
		/// </summary>
		public override void InitializeCustomElements()
		{
			base.InitializeCustomElements();

			infoCard = Program.RootScene.GetClonedUIInstance<CreditsInfoCard>();
			infoCard.Visible = true;
			LeftPanel.Add(infoCard);
			LeftPanel.Visible = true;

			creditsCard = Program.RootScene.GetClonedUIInstance<CreditsCard>();
			creditsCard.Visible = true;
			RightPanel.Add(creditsCard);
			RightPanel.Visible = true;
			RightPanel.Add(creditsCard);
		}

		protected override void UpdateControl()
		{
			base.UpdateControl();

			// The countdown can end slightly below zero. Draw only checks whether the value is
			// positive, so that does not matter.
			if (waitTime > 0)
			{
				waitTime -= Time.TickDelta;
			}
		}

		public override void Draw()
		{
			// Nothing is drawn or scrolled while the page is hidden.
			if (!Visible)
			{
				return;
			}

			base.Draw();

			// The page is still drawn during the pause, but the scroll position is held.
			if (waitTime > 0)
			{
				return;
			}

			// Automatic scrolling happens only while the card's own velocity is near zero, so it
			// does not add to motion that is already under way.
			if (Math.Abs(creditsCard.Velocity) < 0.001f)
			{
				creditsCard.ScrollValue -= 0.05f * Time.RenderDelta;
			}

            // Reset after final credits
			if (creditsCard.ScrollValue <= -creditsCard.MaxScrollValue)
			{
                // ScrollValue falls as the list advances. Once it passes -MaxScrollValue, the list
                // returns to the top and the 2-unit pause starts again before scrolling resumes.
                creditsCard.ScrollValue = 0;
                waitTime = 2.0f;
			}
		}

		public override void Open()
		{
			base.Open();
			// Set page header
			if (ParentPage != null)
			{
				ParentPage.PageHeader = Localization.Get("credits_title");
			}
			// Every open starts with the same pause before scrolling begins.
			waitTime = 2;
			if (creditsCard != null)
			{
				// The card keeps its content between openings. Adding entries only when
				// ContentCount is 0 prevents duplicates when the page is opened again.
				if (creditsCard.ContentCount == 0)
				{
					AddCredits();
				}

				// Reset runs on every open, including the first, after the content is in place.
				creditsCard.Reset();
			}

			// The monthly gold reward notification is requested on every open of this page,
			// whether or not the credits were already filled.
			NotificationServiceAndroid.Invoker.ShowMonthlyGoldReward();
		}

		/// <summary>
		/// Entries appear in the order they are added: images, titles and text lines. A blank title
		/// or text entry produces an empty line between sections. The long run of blank text
		/// entries at the end puts empty space after the last credit, so that space scrolls through
		/// before the end position and the reset are reached.
		/// </summary>
		private void AddCredits()
		{
			// Empty strings are to space textwidth of credit cards correctly
			creditsCard.AddImage("HosLogo", 0.125f);
			creditsCard.AddTitle(" ");
			creditsCard.AddTitle("DEVELOPED BY");
			creditsCard.AddText("WelvoFen GmbH");
			creditsCard.AddImage("CreditsWelvofen", 0.07f);
			creditsCard.AddTitle(" ");
			creditsCard.AddTitle("using the");
			creditsCard.AddText("www.DeltaEngine.net");
			creditsCard.AddTitle(" ");
			creditsCard.AddText(" ");
			creditsCard.AddTitle("Ongoing Support and Development since 2015");
			creditsCard.AddText("Delta Engine");
			creditsCard.AddText("Tobias Wendt");
			creditsCard.AddText(" ");
			creditsCard.AddTitle("Head of Production");
			creditsCard.AddText("Martin Kessler");
			creditsCard.AddText(" ");
			creditsCard.AddTitle("Conception &");
			creditsCard.AddTitle("Head of Game Design");
			creditsCard.AddText("Jonas Reuter");
			creditsCard.AddText(" ");
			creditsCard.AddTitle("Head of Design");
			creditsCard.AddText("Erik Lange");
			creditsCard.AddText(" ");
			creditsCard.AddTitle("Ongoing Support & Programming");
			creditsCard.AddText("Tobias Wendt");
			creditsCard.AddText(" ");
			creditsCard.AddTitle("Lead Programmer");
			creditsCard.AddText("Frank Dorn");
			creditsCard.AddText("Lars Becker");
			creditsCard.AddText(" ");
			creditsCard.AddTitle("Lead Artist");
			creditsCard.AddText("Stefan Albers");
			creditsCard.AddText(" ");
			creditsCard.AddTitle("Programmers");
			creditsCard.AddText("Paul Hinz");
			creditsCard.AddText("Simon Vogt");
			creditsCard.AddText("Diego Ramos");
			creditsCard.AddText("Tom Peeters");
			creditsCard.AddText("Oliver Brandt");
			creditsCard.AddText("Dmitri Sommer");
			creditsCard.AddText(" ");
			creditsCard.AddTitle("Gameplay,");
			creditsCard.AddTitle("Hero Design & Effects");
			creditsCard.AddText("Moritz Engel");
			creditsCard.AddText(" ");
			creditsCard.AddTitle("Artists");
			creditsCard.AddText("Timo Hartwig");
			creditsCard.AddText("Sven Ritter");
			creditsCard.AddText("Anna Lorenz");
			creditsCard.AddText(" ");
			creditsCard.AddTitle("Additional Artists");
			creditsCard.AddText("Elena Popa");
			creditsCard.AddText("Sabine Kraus");
			creditsCard.AddText("Julia Franke");
			creditsCard.AddText("Laura Winter");
			creditsCard.AddText(" ");
			creditsCard.AddTitle("Thanks for Russian Translation");
			creditsCard.AddText("Ivan Petrov");
			creditsCard.AddText(" ");
			creditsCard.AddTitle("Thanks for Spanish Translation");
			creditsCard.AddText("Pablo Herrera (Stormfox_3)");
			creditsCard.AddText(" ");
			creditsCard.AddTitle("Thanks for Portugese Translation");
			creditsCard.AddText("leapwalker");
			creditsCard.AddText(" ");
			creditsCard.AddTitle("Thanks for additional French Translation");
			creditsCard.AddText("QuietEmber");
			creditsCard.AddText(" ");
			creditsCard.AddTitle("Thanks for additional Russian Translation");
			creditsCard.AddText("Varnok");
			creditsCard.AddText(" ");
			creditsCard.AddTitle("Thanks for additional German Translation");
			creditsCard.AddText("Varnok");
			creditsCard.AddText(" ");
			creditsCard.AddTitle("Forum Moderators and Testers");
			creditsCard.AddText("Kelro");
			creditsCard.AddText("Tarsin");
			creditsCard.AddText(" ");
			creditsCard.AddTitle("Testers");
			creditsCard.AddText("Ombrel");
			creditsCard.AddText("Falkrit");
			creditsCard.AddText("Varnok");
			creditsCard.AddText("All discord users helping out with beta tests");
			creditsCard.AddText("Ben Ruland");
			creditsCard.AddText("Max Sauer");
			creditsCard.AddText("Dennis Kowal");
			creditsCard.AddText(" ");
			creditsCard.AddTitle("Supported by");
			creditsCard.AddText("nordmedia");
			creditsCard.AddImage("CreditsNordmedia", 0.1f);
			creditsCard.AddText(" ");
			creditsCard.AddText(" ");
			creditsCard.AddText(" ");
			creditsCard.AddText(" ");
			creditsCard.AddText(" ");
			creditsCard.AddText(" ");
			creditsCard.AddText(" ");
			creditsCard.AddText(" ");
			creditsCard.AddText(" ");
			creditsCard.AddText(" ");
			creditsCard.AddText(" ");
			creditsCard.AddText(" ");
			creditsCard.AddText(" ");
			creditsCard.AddText(" ");
			creditsCard.AddText(" ");
			creditsCard.AddText(" ");
			creditsCard.AddText(" ");
			creditsCard.AddText(" ");
			creditsCard.AddText(" ");
			creditsCard.AddText(" ");
			creditsCard.AddText(" ");
			creditsCard.AddText(" ");
			creditsCard.AddText(" ");
			creditsCard.AddText(" ");
			creditsCard.AddText(" ");
			creditsCard.AddText(" ");
			creditsCard.AddText(" ");
		}

		private CreditsCard creditsCard;
		private CreditsInfoCard infoCard;
		/// <summary>
		/// Remaining pause before scrolling. It is set to 2 on open and after each full pass, and
		/// lowered by TickDelta in UpdateControl.
		/// </summary>
		private float waitTime;
	}
}
