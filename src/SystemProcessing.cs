/*
 * Runs one frame inside a star system. Keys cycle the targeted body, set it as the visit target,
 * open it, leave for the star map, grab a treasure cache or start a wormhole jump. Separate timers
 * then fly the ship toward the visited body, move pirates and orbiting bodies, spawn and advance
 * three particle pools, play the wormhole zoom and advance the shared cosmos clock. The keys set
 * GameState.inEntity, which the 30 ms movement step steers to. That step sets
 * GameState.bodyAvailable, which gates the open and grab keys on later frames.
 */
using System;

namespace Startron
{
    class SystemProcessing
    {
        /// <summary>
        /// Movement passes left to skip. With DAMAGE_SYSTEM_MOVEMENT_SPEED, each step is followed
        /// by three skipped 30 ms passes, so the ship moves every 120 ms.
        /// </summary>
        private static int moveTicks = 0;
        
        /// <summary>
        /// Each timestamp gates its own step: 30 ms for movement and spawning, 1000 ms for orbits,
        /// 50 ms for the cosmos clock and 10 ms for particles.
        /// </summary>
        private static long lastMovementUpdate;
        private static long lastSystemUpdate;
        private static long lastCosmosUpdate;
        private static long lastParticlesUpdate;
        
        private static readonly Random random;

        static SystemProcessing()
        {
            random = new Random();
        }
        
        public static void Process(Input input, Beeper beeper)
        {
            // This local is reassigned when a wormhole jump lands. The later steps in the same
            // call then work on the new system.
            System system = GameUtil.GetCurrentSystem();
            
            if (GameState.perspective == Constant.OVERVIEW && !GameState.captainsLogOpen)
            {
                if (input.upKey)
                {
                    beeper.Beep(Constant.ARP_MODE_CHANGE, 50);

                    // Wraps upward, and a target of -1 also lands on the last index. With 4
                    // bodies, up from 0 gives 3.
                    if (GameState.targetEntity > 0)
                    {
                        GameState.targetEntity--;
                    }
                    else
                    {
                        GameState.targetEntity = system.entities.Length - 1;
                    }
                }
                else if (input.downKey)
                {
                    beeper.Beep(Constant.ARP_MODE_CHANGE, 50);

                    // Wraps downward. From -1 the comparison holds, so the first press gives 0.
                    if (GameState.targetEntity < system.entities.Length - 1)
                    {
                        GameState.targetEntity++;
                    }
                    else
                    {
                        GameState.targetEntity = 0;
                    }
                }
            }

            if (GameState.perspective == Constant.OVERVIEW && !GameState.keyLock)
            {
                if (input.fKey)
                {
                    system.flag++;

                    if (system.flag > Constant.FLAG_NUM)
                    {
                        system.flag = 0;
                    }
                }
                else if (input.gKey || input.spaceKey)
                {
                    beeper.Beep(Constant.ARP_ENTER, 50);
                    // Visiting just selects the body; the ship then flies to it in the movement
                    // step, and is at the new body only once that step finds it there.
                    if (GameState.inEntity != GameState.targetEntity)
                    {
                        GameState.bodyAvailable = false;
                    }
                    GameState.inEntity = GameState.targetEntity;
                }
                else if (input.oKey && GameState.transmissions.Count > 0)
                {
                    beeper.Beep(Constant.ARP_MODE_CHANGE, 50);
                    
                    ClearParticles();
                    
                    GameUtil.Transition(Constant.LOCATION_COSMOS, GameState.perspective);
                    
                    SpaceDrawUtil.ClearCircleBuffer();

                    GameState.targetEntity = -1;
                    GameState.inEntity = -1;

                    // Starts the map walk already on this system, so the star map's movement step
                    // marks it usable on its first pass.
                    GameState.cosmosPosX = system.x;
                    GameState.cosmosPosY = system.y;

                    foreach (DustParticle d in GameState.dustParticles)
                    {
                        if (d != null)
                        {
                            d.ticks = 0;
                        }
                    }
                    
                    // Sent when leaving before any system has been entered from the map.
                    if (GameState.visitedSystems == 0)
                    {
                        GameUtil.SendTransmission(Constant.EVENT_PETROOP_USAGE, GameState.text.GetText("petroopUsage"));
                    }
                }
                else if (input.iKey && GameState.bodyAvailable)
                {
                    beeper.Beep(Constant.ARP_ENTER, 50);
                    
                    Entity entity = GameUtil.GetCurrentEntity(system);
                    
                    switch (entity.type)
                    {
                        case Constant.ENTITY_TREASURE_CACHE:
                            {
                                // A cache sends static only when the last transmission came from a
                                // different body. With no transmission at all, nothing is sent.
                                if (GameState.GetLastTransmission() != null && (GameState.GetLastTransmission().systemIndex != GameState.inSystem || GameState.GetLastTransmission().entityIndex != GameState.inEntity))
                                {
                                    GameUtil.SendTransmission(Constant.EVENT_STATIC, GameState.inSystem, GameState.inEntity, GameState.text.GetText("static"));
                                }
                            }
                            break;
                        case Constant.ENTITY_PIRATE:
                            {
                                // Keeps the location and switches the perspective to the bridge.
                                GameUtil.Transition(GameState.location, Constant.BRIDGE);
                    
                                // Successive opens of the same pirate go: first its named
                                // greeting, then the clue. Once the clue is the last transmission,
                                // the break leaves the switch and nothing more is sent.
                                if (GameState.GetLastTransmission() != null && GameState.GetLastTransmission().systemIndex == GameState.inSystem && GameState.GetLastTransmission().entityIndex == GameState.inEntity)
                                {
                                    if (GameState.GetLastTransmission().text.Equals(GameState.text.GetText("pirateClue")))
                                    {
                                        break;
                                    }
                                
                                    GameUtil.SendTransmission(Constant.EVENT_PIRATE_CLUE, GameState.inSystem, GameState.inEntity, GameState.text.GetText("pirateClue"));
                                }
                                else
                                {
                                    GameUtil.SendTransmission(Constant.EVENT_PIRATE_CLUE, GameState.inSystem, GameState.inEntity, GameState.text.GetText("pirate1") + entity.name + GameState.text.GetText("pirate2"));
                                }
                            }
                            break;
                        case Constant.ENTITY_WORM:
                        {
                            GameUtil.Transition(GameState.location, Constant.BRIDGE);
                    
                            if (GameState.GetLastTransmission() != null && (GameState.GetLastTransmission().systemIndex != GameState.inSystem || GameState.GetLastTransmission().entityIndex != GameState.inEntity))
                            {
                                GameUtil.SendTransmission(Constant.EVENT_STATIC, GameState.inSystem, GameState.inEntity, GameState.text.GetText("static"));
                            }
                        }
                            break;
                        case Constant.ENTITY_WHALE:
                        {
                            GameUtil.Transition(GameState.location, Constant.BRIDGE);

                            // Gives the same result as the worm case: static only if the last
                            // transmission exists and came from another body.
                            if (GameState.GetLastTransmission() != null)
                            {
                                if (GameState.GetLastTransmission().systemIndex != GameState.inSystem || GameState.GetLastTransmission().entityIndex != GameState.inEntity)
                                {
                                    GameUtil.SendTransmission(Constant.EVENT_STATIC, GameState.inSystem, GameState.inEntity, GameState.text.GetText("static"));
                                }
                            }
                        }
                            break;
                        // Any other body opens the body view at the player's last position on it
                        // and catches its stock up for the time the ship was away.
                        default:
                            {
                                ClearParticles();
                    
                                GameUtil.Transition(Constant.LOCATION_BODY, GameState.perspective);
                    
                                // The camera starts centred on the player.
                                GameState.bodyPosX = entity.lastPlayerX;
                                GameState.bodyPosY = entity.lastPlayerY;
                                GameState.camPosX = GameState.bodyPosX;
                                GameState.camPosY = GameState.bodyPosY;
                                GameState.lastSystem = GameState.inSystem;
                                GameState.lastEntity = GameState.inEntity;

                                // The clock ticks spent away, divided by 10, scale the stock
                                // rates. After 30 ticks away, the factor is 3.
                                float factor = (GameState.cosmosClock - entity.absentTime) / 10;
                                InventoryUtil.ApplyRates(entity, factor);
                            }
                            break;
                    }
                }

                // This is a separate if rather than part of the chain above, so it runs even when
                // a key there was handled.
                if (input.gKey && GameState.bodyAvailable && AttributeUtil.Contains(GameState.addons, Constant.ADDON_GRABBER))
                {
                    Entity entity = GameUtil.GetCurrentEntity(system);

                    if (entity.type == Constant.ENTITY_TREASURE_CACHE)
                    {
                        // Clearing the slot makes the body disappear. The next movement pass finds
                        // no entity and clears bodyAvailable.
                        system.entities[GameState.inEntity] = null;

                        // While the puff is not owned, each cache has a 1 in 10 chance to give it
                        // instead of materials.
                        if (!AttributeUtil.Contains(GameState.collectibles, Constant.COLLECTIBLE_PUFF) && random.Next(10) == 0)
                        {
                            AttributeUtil.Add(GameState.collectibles, Constant.COLLECTIBLE_PUFF);
                            GameUtil.SetMessage(GameState.text.GetText("collectedCollectible") + GameState.text.GetTileName(Constant.COLLECTIBLE_PUFF));
                            GameState.headline = GameState.text.GetText("eventCollectible") + entity.name;
                        }
                        else
                        {
                            // Makes MATERIAL_LOOT_COUNT independent rolls of 0 to 99. Column 2 of
                            // each table row holds the rolls' cumulative upper bound, column 0 the
                            // material and column 1 the exclusive maximum amount, so each hit
                            // gives between 1 and that maximum minus 1.
                            for (int i = 0; i < Constant.MATERIAL_LOOT_COUNT; i++)
                            {
                                int roll = random.Next(100);
                                byte rangeStart = 0;
                                
                                for (int l = 0; l < Constant.MATERIAL_LOOT_TABLE.GetLength(0); l++)
                                {
                                    // The ranges don't overlap, so each roll gives at most one
                                    // material. With bounds 40, 70 and 100, a roll of 55 matches
                                    // only the second row.
                                    if (roll > rangeStart && roll < Constant.MATERIAL_LOOT_TABLE[l, 2])
                                    {
                                        InventoryUtil.Give(GameState.inventory, Constant.MATERIAL_LOOT_TABLE[l, 0], (short) random.Next(1, Constant.MATERIAL_LOOT_TABLE[l, 1]));
                                    }
                                    rangeStart = Constant.MATERIAL_LOOT_TABLE[l, 2];
                                }
                            }
                            
                            GameUtil.SetMessage(GameState.text.GetText("receivedLoot"));
                        }
                    }
                }
                else if (input.hKey && system.type == Constant.SYSTEM_WORMHOLE && AttributeUtil.Contains(GameState.addons, Constant.ADDON_GRAVITON_DRIVE))
                {
                    // Searches forward from the next system, then wraps to the ones before it,
                    // taking the first wormhole system found. With 10 systems, standing in 7 and
                    // wormholes at 2 and 7, indexes 8 and 9 find nothing and the wrap finds 2.
                    int startSystem = GameState.inSystem;
                    bool hasWormhole = false;

                    for (int i = GameState.inSystem + 1; i < GameState.systemCount; i++)
                    {
                        if (GameState.systems[i].type == Constant.SYSTEM_WORMHOLE)
                        {
                            GameState.wormHoleTargetSystem = i;
                            hasWormhole = true;
                            break;
                        }
                    }

                    if (!hasWormhole)
                    {
                        for (int i = 0; i < GameState.inSystem; i++)
                        {
                            if (GameState.systems[i].type == Constant.SYSTEM_WORMHOLE)
                            {
                                GameState.wormHoleTargetSystem = i;
                                hasWormhole = true;
                                break;
                            }
                        }
                    }
                
                    // The current system is never searched, so the failure message appears when no
                    // other wormhole system exists. Otherwise the target set above starts the zoom
                    // in the movement step.
                    if (GameState.wormHoleTargetSystem == startSystem || !hasWormhole)
                    {
                        GameUtil.SetMessage(GameState.text.GetText("wormHoledFail"));
                    }
                }
            }

            long millis = ProgramUtil.GetMillis();
            
            if (millis >= lastMovementUpdate + 30)
            {
                if (system.entities.Length != 0)
                {
                    Entity entity = GameUtil.GetCurrentEntity(system);
                    
                    // There is no visited body, or its slot was cleared by a grab.
                    if (entity == null)
                    {
                        GameState.bodyAvailable = false;
                    }
                    else
                    {
                        if (moveTicks <= 0)
                        {
                            // Each axis moves one unit per step until the ship is within the
                            // body's orbit size of it. For a planet at x = 20 (orbit 9), a ship
                            // starting at 0 stops at x = 11.
                            if (GameState.systemPosX < entity.x - GetOrbitSize(entity.type))
                            {
                                GameState.systemPosX++;
                            }
                            else if (GameState.systemPosX > entity.x + GetOrbitSize(entity.type))
                            {
                                GameState.systemPosX--;
                            }

                            if (GameState.systemPosY < entity.y - GetOrbitSize(entity.type))
                            {
                                GameState.systemPosY++;
                            }
                            else if (GameState.systemPosY > entity.y + GetOrbitSize(entity.type))
                            {
                                GameState.systemPosY--;
                            }

                            // Heading comes from the angle to the body, rounded by +15 and
                            // bucketed by DEGREES_PER_DIRECTION.
                            GameState.shipDirection = (byte) (((int) ProgramUtil.ATanFull(GameState.systemPosX - entity.x, entity.y - GameState.systemPosY) + 15) / Constant.DEGREES_PER_DIRECTION);
                            
                            if (AttributeUtil.Contains(GameState.damages, Constant.DAMAGE_SYSTEM_MOVEMENT_SPEED))
                            {
                                moveTicks = 3;
                            }
                        }
                        else
                        {
                            moveTicks--;
                        }

                        // Visiting is possible within VISIT_RANGE on both axes of the
                        // body.
                        if (GameState.systemPosX >= entity.x - Constant.VISIT_RANGE
                            && GameState.systemPosX <= entity.x + Constant.VISIT_RANGE
                            && GameState.systemPosY >= entity.y - Constant.VISIT_RANGE
                            && GameState.systemPosY <= entity.y + Constant.VISIT_RANGE)
                        {
                            GameState.bodyAvailable = true;
                        }
                        else
                        {
                            GameState.bodyAvailable = false;
                        }
                    }

                    int i = 0;
                    
                    // The index i counts every slot, including empty ones, so it stays equal to
                    // each body's array index.
                    foreach (Entity e in system.entities)
                    {
                        if (e != null)
                        {
                            if (e.type == Constant.ENTITY_PIRATE)
                            {
                                if (e.target == null)
                                {
                                    // A pirate with no target has a 1 in 200 chance per pass to
                                    // pick a random slot. The pick is kept only if it is below the
                                    // last index and is not the pirate's own slot.
                                    if (random.Next(200) == 0)
                                    {
                                        int r = random.Next(system.entities.Length); 
                                        if (r < system.entities.Length - 1 && r != i)
                                        {
                                            e.target = system.entities[r];
                                        }
                                    }
                                }
                                else
                                {
                                    // The pirate closes on its target one unit per axis, the same
                                    // way the ship does, stopping at the target's orbit size.
                                    if (e.x < e.target.x - GetOrbitSize(e.target.type))
                                    {
                                        e.x++;
                                    }
                                    else if (e.x > e.target.x + GetOrbitSize(e.target.type))
                                    {
                                        e.x--;
                                    }

                                    if (e.y < e.target.y - GetOrbitSize(e.target.type))
                                    {
                                        e.y++;
                                    }
                                    else if (e.y > e.target.y + GetOrbitSize(e.target.type))
                                    {
                                        e.y--;
                                    }

                                    if (e.x >= e.target.x - Constant.VISIT_RANGE
                                        && e.x <= e.target.x + Constant.VISIT_RANGE
                                        && e.y >= e.target.y - Constant.VISIT_RANGE
                                        && e.y <= e.target.y + Constant.VISIT_RANGE)
                                    {
                                        // Once within VISIT_RANGE of its target, a pirate has a 1
                                        // in 200 chance per pass to pick a new one under the same
                                        // rules.
                                        if (random.Next(200) == 0)
                                        {
                                            int r = random.Next(system.entities.Length);
                                            if (r < system.entities.Length - 1 && r != i)
                                            {
                                                e.target = system.entities[r];
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Other bodies sit on a flattened ellipse: y uses half the
                                // distance. At distance 20, angle 90 gives about (20, 0), and
                                // angle 0 gives (0, -10).
                                e.x = (int) (Math.Sin(e.angle * Constant.ANGLE_TO_RADIAN) * (e.distance));
                                e.y = (int) (-Math.Cos(e.angle * Constant.ANGLE_TO_RADIAN) * 0.5 * e.distance);
                            }
                        }

                        i++;
                    }
                }
                else
                {
                    GameState.bodyAvailable = false;
                }

                // The belt spawns a dust particle every pass, at a random point on a 30 by 15
                // ellipse. Its velocity is turned by ANGLE_OFFSET plus up to 19 extra.
                if (system.type == Constant.SYSTEM_ASTEROID_BELT)
                {
                    var angle = random.Next(360);
                    EmitDustParticle((int) (Math.Sin(angle * Constant.ANGLE_TO_RADIAN) * 30), (int) (Math.Cos(angle * Constant.ANGLE_TO_RADIAN) * 15), (float) (Math.Sin((angle + Constant.ANGLE_OFFSET + random.Next(20)) * Constant.ANGLE_TO_RADIAN) * Constant.PARTICLE_ACCELERATION_MULTIPLIER),
                        (float) (Math.Cos((angle + Constant.ANGLE_OFFSET + random.Next(20)) * Constant.ANGLE_TO_RADIAN) * Constant.PARTICLE_ACCELERATION_MULTIPLIER), Constant.PARTICLE_FIRST_LIFESPAN,
                        random.Next(2) == 0 ? Constant.DUST_DARK_COLOUR : Constant.DUST_LIGHT_COLOUR);
                }
                else  if (system.type == Constant.SYSTEM_WORMHOLE)
                {
                    // The wormhole spawns the same kind of dust on 1 in 20 passes, with a fixed
                    // speed factor of 0.2.
                    if (random.Next(20) == 0)
                    {
                        var angle = random.Next(360);
                        EmitDustParticle((int) (Math.Sin(angle * Constant.ANGLE_TO_RADIAN) * 30), (int) (Math.Cos(angle * Constant.ANGLE_TO_RADIAN) * 15), (float) (Math.Sin((angle + Constant.ANGLE_OFFSET + random.Next(20)) * Constant.ANGLE_TO_RADIAN) * 0.2f),
                            (float) (Math.Cos((angle + Constant.ANGLE_OFFSET + random.Next(20)) * Constant.ANGLE_TO_RADIAN) * 0.2f), Constant.PARTICLE_FIRST_LIFESPAN,
                            random.Next(2) == 0 ? Constant.DUST_DARK_COLOUR : Constant.DUST_LIGHT_COLOUR);
                    }
                }
                else
                {
                    // Other systems shed dust from a random non-pirate body on 1 in 20 passes. The
                    // velocity angle is the body's angle minus 130, plus up to 19.
                    if (random.Next(20) == 0 && system.entities.Length != 0)
                    {
                        int rn = random.Next(system.entities.Length);
                        Entity ent = system.entities[rn];

                        if (ent != null && ent.type != Constant.ENTITY_PIRATE)
                        {
                            EmitDustParticle(ent.x, ent.y, (float) ((Math.Sin((ent.angle - 130 + random.Next(20)) * Constant.ANGLE_TO_RADIAN) * 0.2f)),
                                (float) -(Math.Cos((ent.angle - 130 + random.Next(20)) * Constant.ANGLE_TO_RADIAN) * 0.2f), Constant.PARTICLE_FIRST_LIFESPAN,
                                random.Next(2) == 0 ? Constant.DUST_DARK_COLOUR : Constant.DUST_LIGHT_COLOUR);
                        }
                    }

                    // On 1 in 50 passes, system types listed here add a corona particle. The
                    // arguments are its radius, lifetime in passes and colour. Other types add
                    // none.
                    if (random.Next(50) == 0)
                    {
                        switch (system.type)
                        {
                            case 6:
                                EmitCoronaParticle(3, 100, 15);
                                break;
                            case 9:
                                EmitCoronaParticle(7, 100, 4);
                                break;
                            case 10:
                                EmitCoronaParticle(7, 100, 4);
                                break;
                            case 11:
                                EmitCoronaParticle(7, 100, 15);
                                break;
                            case 12:
                                EmitCoronaParticle(11, 100, 14);
                                break;
                            case 13:
                                EmitCoronaParticle(13, 100, 4);
                                break;
                            case 14:
                                EmitCoronaParticle(15, 100, 9);
                                break;
                            case 15:
                                EmitCoronaParticle(21, 100, 4);
                                break;
                            case 16:
                                EmitCoronaParticle(19, 100, 9);
                                break;
                        }
                    }
                }

                // The jump zoom runs over about 20 passes, about 600 ms. Each pass nudges the ship
                // one unit per axis toward the centre and raises centreScale by 0.1, from 1 toward
                // 3.
                if (GameState.wormHoleTargetSystem > -1)
                {
                    if (GameState.centreScale < 3)
                    {
                        if (GameState.systemPosX < 0)
                        {
                            GameState.systemPosX++;
                        }
                        if (GameState.systemPosX > 0)
                        {
                            GameState.systemPosX--;
                        }
                        if (GameState.systemPosY < 0)
                        {
                            GameState.systemPosY++;
                        }
                        if (GameState.systemPosY > 0)
                        {
                            GameState.systemPosY--;
                        }

                        GameState.centreScale += 0.1f;
                    }
                    else
                    {
                        // On landing, no body is targeted or visited, and the zoom and pending
                        // jump are reset.
                        GameState.inSystem = GameState.wormHoleTargetSystem;
                        system = GameUtil.GetCurrentSystem();
                        GameState.targetEntity = -1;
                        GameState.inEntity = -1;

                        GameUtil.SetMessage(GameState.text.GetText("wormHoled1") + system.name + GameState.text.GetText("wormHoled2"));

                        GameState.centreScale = 1f;
                        GameState.wormHoleTargetSystem = -1;
                    }
                }
                lastMovementUpdate = millis;
            }

            if (millis >= lastSystemUpdate + 1000)
            {
                foreach (Entity e in system.entities)
                {
                    if (e != null)
                    {
                        if (e.type == Constant.ENTITY_PIRATE)
                        {
                            // Pirates move in the movement step, not by angle, so here their
                            // current position is copied into these two fields.
                            e.distance = e.x;
                            e.angle = e.y;
                        }
                        else
                        {
                            // Other bodies advance one degree per second, which is a full orbit
                            // every 360 seconds.
                            e.angle++;
                            
                            if (e.angle >= 360)
                            {
                                e.angle -= 360;
                            }
                        }
                    }
                }

                lastSystemUpdate = millis;
            }
            
            if (millis >= lastCosmosUpdate + 50)
            {
                // Shares GameState.cosmosTick with the star map's clock step. The cosmos clock
                // keeps the same pace in both views.
                if (GameState.cosmosTick == 0)
                {
                    GameState.cosmosTick = Constant.COSMOS_UPDATE_RATE;
                    GameUtil.CheckForDamage();
                    GameState.cosmosClock++;

                    GameState.galaxyAngle += -0.1f;
                    if (GameState.galaxyAngle > 360)
                    {
                        GameState.galaxyAngle -= 360;
                    }

                    if (GameState.galaxyAngle < 0)
                    {
                        GameState.galaxyAngle += 360;
                    }
                }

                GameState.cosmosTick--;
                lastCosmosUpdate = millis;
            }

            if (millis >= lastParticlesUpdate + 10)
            {
                GameState.wormAngle += 4;
                GameState.wormHoleAngle += -0.1f;
                GameState.pulsarAngle += -1f;
                
                if (GameState.wormHoleAngle > 360)
                {
                    GameState.wormHoleAngle -= 360;
                }
                if (GameState.wormHoleAngle < 0)
                {
                    GameState.wormHoleAngle += 360;
                }
                if (GameState.pulsarAngle < 0)
                {
                    GameState.pulsarAngle += 360;
                }
                
                
                // A trail particle is left only on passes where the ship moved since the last
                // particle pass. It lasts 0 to 49 passes of 10 ms.
                if (GameState.systemPosX != GameState.lastSystemPosX || GameState.systemPosY != GameState.lastSystemPosY)
                {
                    EmitParticle(Constant.DIRECTION_COUNT, GameState.systemPosX, GameState.systemPosY, random.Next(50), GameState.engineColour);
                }
                GameState.lastSystemPosX = GameState.systemPosX;
                GameState.lastSystemPosY = GameState.systemPosY;
                
                foreach (Particle p in GameState.particles)
                {
                    if (p != null && p.ticks > 0)
                    {
                        // A particle moves only for the eight direction constants. Any other
                        // direction value leaves it in place while its ticks run down.
                        switch (p.dir)
                        {
                            case Constant.DIRECTION_NORTH:
                                p.y--;
                                break;

                            case Constant.DIRECTION_SOUTH:
                                p.y++;
                                break;

                            case Constant.DIRECTION_EAST:
                                p.x++;
                                break;

                            case Constant.DIRECTION_WEST:
                                p.x--;
                                break;
                            
                            case Constant.DIRECTION_NORTHEAST:
                                p.x++;
                                p.y--;
                                break;

                            case Constant.DIRECTION_NORTHWEST:
                                p.x--;
                                p.y--;
                                break;

                            case Constant.DIRECTION_SOUTHEAST:
                                p.x++;
                                p.y++;
                                break;

                            case Constant.DIRECTION_SOUTHWEST:
                                p.x--;
                                p.y++;
                                break;
                        }
                        p.ticks--;
                    }
                }
                
                foreach (DustParticle p in GameState.dustParticles)
                {
                    if (p != null && p.ticks > 0)
                    {
                        p.x += p.vx;
                        p.y += p.vy;

                        int distance = (int) MathF.Sqrt(p.x * p.x + p.y * p.y);
                        
                        // Outside galaxy systems, dust inside the centre area is pushed along the
                        // angle ProgramUtil.ATanFull gives for its position. The area is
                        // CENTRE_AREA for type 1 and twice that for other types. The push grows
                        // with the square of the depth: 20 units inside adds 400 × 0.00001 = 0.004
                        // per pass in belts and wormholes, and 100 times less elsewhere.
                        if (system.type != Constant.SYSTEM_GALAXY)
                        {
                            int dif = (system.type == 1 ? Constant.CENTRE_AREA : (Constant.CENTRE_AREA * 2)) - distance;

                            if (dif > 0)
                            {
                                int angle = (int) ProgramUtil.ATanFull(p.x, p.y);

                                if (system.type == Constant.SYSTEM_ASTEROID_BELT || system.type == Constant.SYSTEM_WORMHOLE)
                                {
                                    p.vx += (float) (Math.Sin(angle * Constant.ANGLE_TO_RADIAN) * dif * dif * 0.00001f);
                                    p.vy += (float) (Math.Cos(angle * Constant.ANGLE_TO_RADIAN) * dif * dif * 0.00001f);
                                }
                                else
                                {
                                    p.vx += (float) (Math.Sin(angle * Constant.ANGLE_TO_RADIAN) * dif * dif * 0.0000001f);
                                    p.vy += (float) (Math.Cos(angle * Constant.ANGLE_TO_RADIAN) * dif * dif * 0.0000001f);
                                }
                            }
                        }
                        
                        p.ticks--;
                    }
                }

                foreach (CoronaParticle c in GameState.coronaParticles)
                {
                    if (c != null && c.ticks > 0)
                    {
                        // Every corona particle spawned here gets 100 ticks, so each ring grows by
                        // 10 in radius before it stops.
                        c.radius += 0.1f;
                        c.ticks--;
                    }
                }
                
                lastParticlesUpdate = millis;
            }
        }

        /// <summary>
        /// Half-width of the box around a body where an approaching ship or pirate stops. Types not
        /// listed get 7.
        /// </summary>
        private static int GetOrbitSize(short type)
        {
            switch (type)
            {
                case Constant.ENTITY_ROCKS:
                    return 2;
                case Constant.ENTITY_PLANET:
                    return 9;
                case Constant.ENTITY_GAS_GIANT:
                    return 9;
                case Constant.ENTITY_TREASURE_CACHE:
                    return 2;
                case Constant.ENTITY_PIRATE:
                    return 2;
                case Constant.ENTITY_STATION:
                    return 2;
                default:
                    return 7;
            }
        }

        /// <summary>
        /// All three emitters write into a ring buffer. Once the index wraps at PARTICLE_COUNT, the
        /// oldest slot is overwritten and its object reused through Initialise. Each pool array
        /// must therefore hold at least PARTICLE_COUNT slots.
        /// </summary>
        private static void EmitParticle(byte dir, int x, int y, int ticks, short colour)
        {
            if (GameState.particles[GameState.lastParticle] == null)
            {
                GameState.particles[GameState.lastParticle] = new Particle(dir, x, y, ticks, colour);
            }
            else
            {
                GameState.particles[GameState.lastParticle].Initialise(dir, x, y, ticks, colour);
            }
            
            GameState.lastParticle++;
            if (GameState.lastParticle >= Constant.PARTICLE_COUNT)
            {
                GameState.lastParticle = 0;
            }
        }

        private static void EmitDustParticle(int x, int y, float vx, float vy, int ticks, short colour)
        {
            if (GameState.dustParticles[GameState.lastDustParticle] == null)
            {
                GameState.dustParticles[GameState.lastDustParticle] = new DustParticle(x, y, vx, vy, ticks, colour);
            }
            else
            {
                GameState.dustParticles[GameState.lastDustParticle].Initialise(x, y, vx, vy, ticks, colour);
            }
            
            GameState.lastDustParticle++;
            if (GameState.lastDustParticle >= Constant.PARTICLE_COUNT)
            {
                GameState.lastDustParticle = 0;
            }
        }

        private static void EmitCoronaParticle(int radius, int ticks, short colour)
        {
            var angle = random.Next(360);
            // Places the particle at a random point on an ellipse of the given radius, with half
            // that radius vertically.
            var x = (int) (Math.Cos(angle * Constant.ANGLE_TO_RADIAN) * radius);
            var y = (int) (Math.Sin(angle * Constant.ANGLE_TO_RADIAN) * radius * 0.5);
            
            if (GameState.coronaParticles[GameState.lastCoronaParticle] == null)
            {
                GameState.coronaParticles[GameState.lastCoronaParticle] = new CoronaParticle(x, y, ticks, colour);
            }
            else
            {
                GameState.coronaParticles[GameState.lastCoronaParticle].Initialise(x, y, ticks, colour);
            }
            
            GameState.lastCoronaParticle++;
            if (GameState.lastCoronaParticle >= Constant.PARTICLE_COUNT)
            {
                GameState.lastCoronaParticle = 0;
            }
        }

        /// <summary>
        /// Zeroing the ticks stops every particle without freeing it, and the emitters reuse the
        /// slots. This runs on leaving for the star map and on opening a body.
        /// </summary>
        private static void ClearParticles()
        {
            foreach (Particle p in GameState.particles)
            {
                if (p != null)
                {
                    p.ticks = 0;
                }
            }
            
            foreach (DustParticle p in GameState.dustParticles)
            {
                if (p != null)
                {
                    p.ticks = 0;
                }
            }
            
            foreach (CoronaParticle p in GameState.coronaParticles)
            {
                if (p != null)
                {
                    p.ticks = 0;
                }
            }
        }
    }
}
