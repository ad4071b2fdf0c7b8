// The prefabs the game instantiates, built as their asset files would hold them: characters, bows and
// arrows, outfits, effects, health bar, floating texts and coins. Plain numbers stand in for tuned data.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
    public static partial class Scenes
    {
        // The layer of the characters' parts, shields, helmets and arrows: the one a bomb arrow's blast looks in.
        const int PlayerAndArrow = 8;

        // Body parts: the torso's rigidbody sits at the chest, its collider reaching down to the hips.
        static GameObject Character<T>(string name, string tag, int hp) where T : StickMan
        {
            // The root carries T, the animation, audio and outfit components. Body is created as
            // its first child and Stand as its second, and the boss's teleport check relies on
            // that order.
            GameObject root = Host.Asset(Go(name, null, typeof(T), typeof(StickManAnimation), typeof(AudioSource), typeof(AddOutfitStickMan)));
            root.tag = tag;
            T man = root.GetComponent<T>();
            GameObject body = Go("Body", root.transform);
            Go("Stand", root.transform);

            GameObject torso = Part("Torso", body.transform, new Vector3(0, 4, 0), tag);
            BoxCollider2D tc = torso.AddComponent<BoxCollider2D>();
            tc.offset = new Vector2(0, -1.8f);
            // The torso body sits at y 4. The collider, offset -1.8 with height 3.6, spans local y
            // 0.4 to 4, from hips to chest.
            tc.size = new Vector2(1, 3.6f);
            GameObject headParent = Go("HeadParent", body.transform);
            headParent.transform.localPosition = new Vector3(0, 4.2f, 0);
            // The head's centre is at 4.2 + 0.5 = 4.7, so with radius 0.6 it spans y 4.1 to 5.3.
            GameObject head = Part("Head", headParent.transform, new Vector3(0, 0.5f, 0), tag);
            head.AddComponent<CircleCollider2D>().radius = 0.6f;
            // Head comes first and torso second.
            man.bodyPart = new[] { head.GetComponent<Rigidbody2D>(), torso.GetComponent<Rigidbody2D>() };
            man.headParent = headParent;

            man.armToBowParent = Go("ArmToBow", body.transform);
            man.armToBowParent.transform.localPosition = new Vector3(0, 3.4f, 0);
            for (int i = 0; i < 2; i++)
            {
                GameObject arm = Go(i == 0 ? "UpperArm" : "LowerArm", man.armToBowParent.transform);
                // The two arm pieces sit at x 0.5 and 1.0 along the arm anchor at height 3.4, each
                // with a frozen bone.
                arm.transform.localPosition = new Vector3(0.5f + 0.5f * i, 0, 0);
                Bone("Bone", arm.transform, Vector3.zero);
            }
            man.armToLineBowUpperParent = Limb("ArmToLineBowUpper", body.transform, new Vector3(0, 3.4f, 0));
            man.armToLineBowLowerParent = Limb("ArmToLineBowLower", body.transform, new Vector3(0.7f, 3.4f, 0));
            man.armToBowUpperParent = Limb("ArmToBowUpper", body.transform, new Vector3(0, 3.4f, 0));
            man.armToBowLowerParent = Limb("ArmToBowLower", body.transform, new Vector3(0.7f, 3.4f, 0));
            man.bowParent = Go("BowParent", body.transform);
            // The bow holder is at x 1.4, at the same 3.4 height as the arm anchors.
            man.bowParent.transform.localPosition = new Vector3(1.4f, 3.4f, 0);

            StickManAnimation anim = root.GetComponent<StickManAnimation>();
            anim.torso = torso.transform;
            // Left legs sit at negative x, right legs at positive x. Upper legs are at height 1.3
            // and lower legs at 0.
            anim.L_LegUpper = Go("L_LegUpper", body.transform).transform;
            anim.L_LegUpper.localPosition = new Vector3(-0.2f, 1.3f, 0);
            anim.L_LegLower = Go("L_LegLower", body.transform).transform;
            anim.L_LegLower.localPosition = new Vector3(-0.4f, 0, 0);
            anim.R_LegUpper = Go("R_LegUpper", body.transform).transform;
            anim.R_LegUpper.localPosition = new Vector3(0.2f, 1.3f, 0);
            anim.R_LegLower = Go("R_LegLower", body.transform).transform;
            anim.R_LegLower.localPosition = new Vector3(0.4f, 0, 0);
            Set(anim, "speed", 0.5f);
            Set(anim, "speedAngle", 0.3f);

            AddOutfitStickMan outfit = root.GetComponent<AddOutfitStickMan>();
            outfit.body = new[] { headParent, torso };
            // The sprite renderers are added here to head and torso, in the same order as body.
            outfit.skinParts = new[] { head.AddComponent<SpriteRenderer>(), torso.AddComponent<SpriteRenderer>() };

            man.audioSource = root.GetComponent<AudioSource>();
            man.hp = hp;
            man.speed = 2;
            man.effectShield = Go("Shield", body.transform, typeof(Shield), typeof(CircleCollider2D), typeof(Rigidbody2D));
            man.effectShield.tag = "Shield";
            man.effectShield.layer = PlayerAndArrow;
            man.effectShield.transform.localPosition = new Vector3(0, 2.6f, 0);
            man.effectShield.GetComponent<Shield>().stickMan = man;
            // A radius of 3.2 around a centre 2.6 up covers y -0.6 to 5.8, which takes in the
            // whole figure up to the top of the head at 5.3. The shield uses the arrows' layer and
            // starts hidden.
            man.effectShield.GetComponent<CircleCollider2D>().radius = 3.2f;
            man.effectShield.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            Go("ShieldEffect", man.effectShield.transform, typeof(ParticleSystem));
            man.effectShield.SetActive(false);
            man.effectFreeze = Go("effectFreeze", body.transform);
            man.effectFreeze.SetActive(false);
            man.ice = Go("ice", body.transform);
            man.ice.SetActive(false);
            man.effectSmallFireParent = Go("effectSmallFireParent", body.transform).transform;
            man.effectDeadFireParent = Go("effectDeadFireParent", body.transform).transform;
            man.effectHeal = Go("effectHeal", body.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            man.effectHeal.gameObject.SetActive(false);
            // These fields come from SmallPrefabs and are null if it has not run yet.
            man.prefabHealthBar = healthBarPrefab;
            man.prefabHeadShotTxt = headShotTxtPrefab;
            man.prefabDamageGotTxt = damageTxtPrefab;
            man.prefabCoinEffect = coinPrefab;
            return root;
        }

        static GameObject Part(string name, Transform parent, Vector3 pos, string tag)
        {
            GameObject g = Bone(name, parent, pos);
            g.tag = tag;
            g.layer = PlayerAndArrow;
            // parent.root is the character root, which holds T, a StickMan. That is why Part is
            // only called on objects already under that root.
            g.AddComponent<BodyPart>().stickMan = parent.root.GetComponent<StickMan>();
            return g;
        }

        static GameObject Bone(string name, Transform parent, Vector3 pos)
        {
            GameObject g = Go(name, parent, typeof(Rigidbody2D));
            g.transform.localPosition = pos;
            // FreezeAll keeps physics from moving the bone, so only its transform places it.
            g.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
            return g;
        }

        static GameObject Limb(string name, Transform parent, Vector3 pos)
        {
            GameObject g = Go(name, parent);
            g.transform.localPosition = pos;
            Rigidbody2D rb = Bone("Bone", g.transform, Vector3.zero).GetComponent<Rigidbody2D>();
            // These bones take no part in the physics simulation.
            rb.simulated = false;
            return g;
        }

        /// <summary>
        /// Built once by SmallPrefabs and shared by every character Character builds.
        /// </summary>
        static GameObject healthBarPrefab, headShotTxtPrefab, damageTxtPrefab, coinPrefab;

        static void SmallPrefabs()
        {
            healthBarPrefab = Host.Asset(Ui("HealthBar", null, typeof(Image), typeof(HeathBar)));
            Image fill = Ui("Fill", healthBarPrefab.transform, typeof(Image)).GetComponent<Image>();
            // A Filled image, which Commands.Print shows as a fill amount.
            fill.type = Image.Type.Filled;
            headShotTxtPrefab = Host.Asset(Ui("HeadShotTxt", null, typeof(Text), typeof(AudioSource), typeof(TweenUI)));
            headShotTxtPrefab.GetComponent<Text>().text = "HEADSHOT";
            headShotTxtPrefab.GetComponent<TweenUI>().isScale = true;
            headShotTxtPrefab.GetComponent<TweenUI>().timeTweenY = 0.5f;
            damageTxtPrefab = Host.Asset(Ui("DamageGotTxt", null, typeof(Text), typeof(TweenUI), typeof(Rigidbody2D)));
            damageTxtPrefab.GetComponent<TweenUI>().isScale = true;
            damageTxtPrefab.GetComponent<TweenUI>().timeTweenY = 0.5f;
            coinPrefab = Host.Asset(Go("Coin", null, typeof(Rigidbody2D), typeof(CoinEffect), typeof(SpriteRenderer)));
        }

        static GameObject Effect(string name, bool particles = true) =>
            Host.Asset(particles ? Go(name, null, typeof(ParticleSystem)) : Go(name, null));

        // Bows: 0-29 store (6 a page), 30 VIP, 31 starter, 32-33 Noel, 34 mission reward.
        static GameObject[] Bows(GameObject hint)
        {
            // There are 35 bows, indexed as the comment above sets out.
            var bows = new GameObject[35];
            for (int i = 0; i < 35; i++)
            {
                GameObject root = Host.Asset(Go("Bow" + i, null, typeof(BowScript), typeof(Rigidbody2D)));
                BowScript b = root.GetComponent<BowScript>();
                root.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
                Set(b, "rigid", root.GetComponent<Rigidbody2D>());
                GameObject centre = Go("Centre", root.transform);
                Set(b, "centre", centre.transform);
                b.BowShaft = Go("BowShaft", root.transform);
                b.BowShaft.transform.localPosition = new Vector3(0.6f, 0, 0);
                // The shaft sits 0.6 forward. Its ends are at y +1.2 and -1.2, and the draw runs
                // from x 0 to x -1 with the arm following at -0.3.
                b.TopAnchor = Anchor("TopAnchor", b.BowShaft, 0, 1.2f);
                b.BottomAnchor = Anchor("BottomAnchor", b.BowShaft, 0, -1.2f);
                b.MinDrawAnchor = Anchor("MinDrawAnchor", b.BowShaft, 0, 0);
                b.MaxDrawAnchor = Anchor("MaxDrawAnchor", b.BowShaft, -1, 0);
                b.armFollow = Anchor("ArmFollow", b.BowShaft, -0.3f, 0);
                b.bowStringLineRenderer1 = Go("BowString", b.BowShaft.transform, typeof(LineRenderer)).GetComponent<LineRenderer>();
                b.bowStringLineRenderer2 = Go("BowString2", b.BowShaft.transform, typeof(LineRenderer)).GetComponent<LineRenderer>();
                b.hintFire = hint;
                // Store bows use their index, but Math.Max makes bow 0 and bow 1 both "1". Bows 31
                // and 34 keep their numbers, and 30, 32 and 33 get names.
                b.idAnim = i == 30 ? "V" : i == 32 ? "pine" : i == 33 ? "reindeer" : "" + Math.Max(1, i);
                // For bow 14: 14 % 6 = 2 gives 0.4 and 14 / 6 = 2 gives 0.6, so damage is 2.0 and
                // range is 12.
                b.damage = 1 + i % 6 * 0.2f + i / 6 * 0.3f;
                b.range = 10 + i % 6;
                b.MaxRotationAngleRadians = 0.6f;
                Set(b, "maxAngle", 60f);
                Set(b, "ratioPerForce", 6f);
                Set(b, "maxForce", 6f);
                Set(b, "diffYToTrippleArrow", 0.3f);
                Set(b, "diffAngleToTrippleArrow", 1.5f);
                // Store bows take their page as kind, 0 to 4. Bows 30-34 take kind 0 to 4 in
                // order, so 31 is double discrete and 34 triple together. Kind 0 sets none of the
                // four flags.
                int kind = i < 30 ? i / 6 : i - 30;
                b.isDoubleArrowDiscrete = kind == 1;
                b.isDoubleArrowTogether = kind == 2;
                b.isTrippleArrowDiscrete = kind == 3;
                b.isTrippleArrowTogether = kind == 4;
                // Element follows i % 6 for every bow, special ones included: 3 fire, 4 ice, 5
                // bomb. So 33 is fire, 34 is ice, and 30 to 32 have none.
                b.isFireArrow = i % 6 == 3;
                b.isIceArrow = i % 6 == 4;
                b.isBombArrow = i % 6 == 5;
                b.isAddItem = true;
                b.timeDie = 2;
                b.timeFreeze = 2;
                b.damageFreeze = 0.5f;
                // Each bow gets its own arrow prefab and its own pair of UI images.
                b.Arrow = ArrowPrefab("Arrow" + i);
                b.bowUI = Host.Asset(Ui("BowUI" + i, null, typeof(Image)));
                b.arrowUI = Host.Asset(Ui("ArrowUI" + i, null, typeof(Image)));
                bows[i] = root;
            }
            return bows;
        }

        static GameObject Anchor(string name, GameObject parent, float x, float y)
        {
            GameObject g = Go(name, parent.transform);
            g.transform.localPosition = new Vector3(x, y, 0);
            return g;
        }

        // The arrow: a trigger at its tip, moved by its own script; children 0 (tip) and 1 (tail) are drawn.
        static GameObject ArrowPrefab(string name)
        {
            GameObject a = Host.Asset(Go(name, null, typeof(Arrow), typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(TrailRenderer), typeof(AudioSource)));
            a.tag = "Arrow";
            a.layer = PlayerAndArrow;
            a.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            BoxCollider2D c = a.GetComponent<BoxCollider2D>();
            c.isTrigger = true;
            c.offset = new Vector2(0.6f, 0);
            // The trigger box sits at x 0.6, the tip, and is 0.5 by 0.3.
            c.size = new Vector2(0.5f, 0.3f);
            Arrow arrow = a.GetComponent<Arrow>();
            arrow.trailRenderer = a.GetComponent<TrailRenderer>();
            arrow.gravity = 20;
            // The mask for layer 8 is 1 << 8 = 256.
            arrow.layerPlayerAndArrow = 1 << PlayerAndArrow;
            Set(arrow, "timeReset", 2f);
            // Tip is created before Tail, so they are children 0 and 1.
            Go("Tip", a.transform, typeof(SpriteRenderer)).transform.localPosition = new Vector3(0.6f, 0, 0);
            Go("Tail", a.transform, typeof(SpriteRenderer)).transform.localPosition = new Vector3(-0.6f, 0, 0);
            return a;
        }

        // Outfits 0-17 (store and bosses), 18 VIP, 19 Noel. Part 0 of each is a helmet that can block arrows.
        static OutfitOfPlayer[] Outfits()
        {
            // outfitNames is indexed from 0 to 19, so it needs at least twenty entries.
            var outfits = new OutfitOfPlayer[20];
            for (int i = 0; i < 20; i++)
            {
                GameObject o = Host.Asset(Go("Outfit" + i, null, typeof(OufitController)));
                OufitController oc = o.GetComponent<OufitController>();
                oc.nameOutfit = outfitNames[i];
                oc.idAnim = i == 19 ? "santa_nigg" : "" + (i + 1);
                // The green channel falls by 0.02 per outfit, from (1, 0.9, 0.8) for outfit 0 to
                // (1, 0.52, 0.8) for outfit 19.
                oc.skin = new Color(1, 0.9f - i * 0.02f, 0.8f);
                // hpAdded rises by one every three outfits: 1 for 0-2 up to 7 for 18-19.
                // costUpgrade runs from 100 to 480.
                oc.hpAdded = 1 + i / 3;
                oc.hpUpgraded = 2;
                oc.costUpgrade = 100 + 20 * i;
                oc.outfitUI = Picture(Host.Asset(Ui("OutfitUI" + i, null)), "outfit" + i).gameObject;
                GameObject helmet = Go("Helmet", o.transform, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(Helmet), typeof(BoxCollider2D));
                helmet.tag = "Helmet";
                helmet.layer = PlayerAndArrow;
                helmet.transform.localPosition = new Vector3(0, 5.3f, 0);
                helmet.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
                helmet.GetComponent<BoxCollider2D>().size = new Vector2(1.6f, 0.8f);
                // The helmet blocks 0, 1 or 2 arrows, repeating every three outfits.
                helmet.GetComponent<Helmet>().countBlockArrow = i % 3;
                GameObject armour = Go("Armour", o.transform, typeof(SpriteRenderer));
                armour.transform.localPosition = new Vector3(0, 2.5f, 0);
                // Head maps to the helmet and torso to the armour, each with its own sprite
                // renderer.
                oc.outfitParts = new System.Collections.Generic.List<OutfitPart>
                {
                    new OutfitPart { bodyPart_StickMan = BodyPart_StickMan.Head, bodyPart = helmet.transform, sprite = helmet.GetComponent<SpriteRenderer>() },
                    new OutfitPart { bodyPart_StickMan = BodyPart_StickMan.Torso, bodyPart = armour.transform, sprite = armour.GetComponent<SpriteRenderer>() }
                };
                outfits[i] = new OutfitOfPlayer { outfit = o };
            }
            return outfits;
        }
    }
}
