/*
 * Tests single game rules on objects built directly, with no server or running game. Damage and
 * the infinity distributor are written to a memory stream and read back in full mode to check
 * their network form. Buff conditions, sphere and ray collisions, the lane creep's state machine
 * and the reasons that block a skill are checked in turn.
 */
using System.Collections.Generic;
using System.IO;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Datatypes.Collisions;
using SoulcraftArena.AI.States.LaneCreeps;
using SoulcraftArena.AttributeModifiers;
using SoulcraftArena.Components;
using SoulcraftArena.Engine;
using SoulcraftArena.Engine.FSM;
using SoulcraftArena.Entities.Units;
using SoulcraftArena.Entities.Units.Enemies.LaneCreeps;
using SoulcraftArena.Level.Distribution;
using SoulcraftArena.Skills;
using SoulcraftArena.Skills.ActiveSkills.EnemySkills;
using SoulcraftArenaServerDatatypes;
using SoulcraftPhysics.Collision;
using SoulcraftPhysics.Geometry.Primitives;
using Xunit;

public class GameRulesTests
{
	/// <summary>
	/// Exposes the inherited fsm as Ai, so a test can set the creep's state and tick the machine
	/// directly.
	/// </summary>
	private class Creep : BaseLaneCreep
	{
		public StateMachine Ai { get { return fsm; } }
	}

	[Fact]
	public void DamageCrossesTheNetworkWithItsArmorModifiers()
	{
		var stream = new MemoryStream();
		new Damage(40, new ArmorModifiers(0.25f), DamageType.Magical, true).WriteToStream(new BinaryWriter(stream), ReadWriteMode.Full);
		// Rewinds to the first written byte so the reader reads what was just written, not the
		// stream's end.
		stream.Position = 0;
		var damage = new Damage();
		damage.ReadFromStream(new BinaryReader(stream), ReadWriteMode.Full);

		Assert.Equal(40, damage.Strength);
		Assert.Equal(DamageType.Magical, damage.DamageType);
		Assert.True(damage.IsReflected);
		Assert.Equal(0.25f, damage.ArmorModifiers.GetModifier(UnitArmor.Fortified));
	}

	[Fact]
	public void DistributionCrossesTheNetworkWithTeamTotalsOfALongMatch()
	{
		var stream = new MemoryStream();
		var sent = new InfinityDistributor();
		// A large gold total on one team must come back unchanged from the round trip.
		sent.DistributionState.TeamGold[(int)UnitTeam.Team1] = 40000;
		sent.WriteToStream(new BinaryWriter(stream), ReadWriteMode.Full);
		stream.Position = 0;
		var received = new InfinityDistributor();
		received.ReadFromStream(new BinaryReader(stream), ReadWriteMode.Full);

		Assert.Equal(40000, received.DistributionState.TeamGold[(int)UnitTeam.Team1]);
	}

	// Every operation must hold; a value of another type than the condition's never does.
	[Theory]
	[InlineData(3f, CheckType.MoreThan, true, true)]
	[InlineData(3f, CheckType.LessThan, true, false)]
	[InlineData(3f, CheckType.MoreThan, false, false)]
	public void BuffFulfillsConditionsOnlyWhenAllOperationsHold(float duration, CheckType check, bool casterIsTarget, bool expected)
	{
		// With the buff's Duration at 5, the first case holds all three operations (5 > 3,
		// Silence, caster is target). The second fails on 5 < 3, and the third fails on the
		// caster-is-target check.
		var buff = new SilenceBuff();
		buff.Duration.Value = 5;
		var operations = new List<BuffConditionOperation>
		{
			new BuffConditionOperation { ParameterName = BuffConditionParameterName.Duration, CheckType = check, ConditionValue = new BuffConditionFloat { Value = duration } },
			new BuffConditionOperation { ParameterName = BuffConditionParameterName.Type, CheckType = CheckType.Equals, ConditionValue = new BuffConditionBuffType { Value = BuffType.Silence } },
			new BuffConditionOperation { ParameterName = BuffConditionParameterName.CasterIsTarget, CheckType = CheckType.Equals, ConditionValue = new BuffConditionBoolean { Value = casterIsTarget } },
		};

		Assert.Equal(expected, buff.FulfillsConditions(operations));
		// A float condition compared against a bool value fails even with Equals.
		Assert.False(new BuffConditionFloat { Value = 5 }.Fulfills(true, CheckType.Equals));
	}

	[Fact]
	public void MovingSphereHitsAnotherAtTheTimeTheirSurfacesMeet()
	{
		// The sphere moves from x = 0 to x = 4 with radius 1. The other sphere sits at x = 3, so
		// the surfaces meet when the centres are 2 apart.
		var moving = new Sphere(new Vector(4, 0, 0), 1) { LastPosition = Vector.Zero };
		var other = new Sphere(new Vector(3, 0, 0), 1);

		Vector position, normal;
		float t0;
		bool isInside;
		Assert.True(CollisionCheck.Intersect(moving, other, out position, out normal, out t0, out isInside));
		// The moving centre reaches x = 1 after 1 of its 4 units, so t0 = 0.25. The contact point
		// lies midway between centres 1 and 3, at (2,0,0), and the normal points back toward the
		// mover.
		Assert.Equal(0.25f, t0, 4);
		Assert.Equal(new Vector(2, 0, 0), position);
		Assert.Equal(-Vector.UnitX, normal);

		// Starting at x = 2, the spheres already overlap at the start (centres 1 apart, radii sum
		// 2), so no hit is reported and isInside is set.
		moving.LastPosition = new Vector(2, 0, 0);
		Assert.False(CollisionCheck.Intersect(moving, other, out position, out normal, out t0, out isInside));
		Assert.True(isInside);
	}

	// The small triangle ends its octree descent in a node too small to split: it must still be kept.
	[Fact]
	public void RayDownHitsASmallTriangleOfALargeMesh()
	{
		var mesh = new TriangleMesh(Vector.Zero);
		mesh.CreateMesh(new[]
		{
			new Vector(0, 0, 0), new Vector(10, 0, 0), new Vector(0, 10, 0),
			new Vector(8, 8, 1), new Vector(8.1f, 8, 1), new Vector(8, 8.1f, 1),
		}, new ushort[] { 0, 1, 2, 3, 4, 5 });

		Vector position, normal;
		// The ray passes through the small triangle at z = 1 above the large one at z = 0, and the
		// reported hit must be z = 1.
		Assert.True(CollisionCheck.Intersect(new Ray(new Vector(8.02f, 8.02f, 5), -Vector.UnitZ), mesh, out position, out normal));
		Assert.Equal(1, position.Z, 4);
		// At (9, 9) the ray misses both triangles: x + y = 18 lies outside the large one.
		Assert.False(CollisionCheck.Intersect(new Ray(new Vector(9, 9, 5), -Vector.UnitZ), mesh, out position, out normal));
	}

	[Fact]
	public void LaneCreepGoesBackToItsLaneWhenItHasNoTargetOrTheTargetIsOutOfReach()
	{
		var creep = new Creep();
		// In Attack with no target, one tick returns the creep to WalkOnLane.
		creep.Ai.State = (int)EnemyApproachStates.Attack;
		creep.Ai.Tick();
		Assert.Equal((int)EnemyApproachStates.WalkOnLane, creep.Ai.State);

		var target = new Creep { Position = new Vector(20, 0, 0) };
		creep.TargetUnit = target;
		creep.Ai.State = (int)EnemyApproachStates.WalkToEnemy;
		creep.Ai.Tick();
		// Besides changing state, giving up on the target also clears TargetUnit.
		Assert.Equal((int)EnemyApproachStates.WalkOnLane, creep.Ai.State);
		Assert.Null(creep.TargetUnit);
	}

	[Fact]
	public void SkillActivationIsPreventedForTheFirstFailingRule()
	{
		var caster = new Creep { IsActive = true };
		var skill = new DefaultWeaponSkill(caster);
		SkillProperties properties = skill.MainSkillActionContainer.SkillActionList[0].SkillProperties[0];
		caster.Energy = 10;
		Assert.Equal(SkillActivationPreventReason.None, skill.SkillActivationPreventReason);

		// Each later step adds a failing rule while the earlier ones still fail, so the reported
		// reason shows precedence. Energy cost 11 above energy 10 gives NotEnoughEnergy, a
		// cooldown overrides that, and disabling overrides both.
		properties.SetValue(SkillValueType.EnergyCost, 11);
		Assert.Equal(SkillActivationPreventReason.NotEnoughEnergy, skill.SkillActivationPreventReason);
		skill.MainSkillActionContainer.RemainingState.RemainingCooldown = 1;
		Assert.Equal(SkillActivationPreventReason.OnCooldown, skill.SkillActivationPreventReason);
		skill.Enabled = false;
		Assert.Equal(SkillActivationPreventReason.NotEnabled, skill.SkillActivationPreventReason);
		// A skill made without a caster reports NoCaster.
		Assert.Equal(SkillActivationPreventReason.NoCaster, new ActiveSkill().SkillActivationPreventReason);
	}
}
