/*
 * Draws one frame of a layered parallax particle backdrop. It clears the canvas to black, reads
 * the camera and player state, and shifts each enabled layer's particles against the camera
 * motion, scaled by the layer's parallax factor and a small per-particle drift. Particles that
 * leave a 100-pixel margin around the view are removed, and the rest are re-indexed in that
 * layer's spatial grid and painted as square blocks. Each layer is then refilled toward a density
 * target by spawning particles on the edges the camera is moving toward. ParallaxDepthState holds
 * camera and dash tracking between frames, so the same instance must be passed on every call.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace StepBack.ActionFactories
{
	internal partial class SceneBackgroundActions
	{
		private static void DrawCameraParticles(ref SceneBackgroundActions.ParallaxDepthState state)
		{
			state.ctx.fillStyle = "black";
			state.ctx.fillRect(0.0, 0.0, (double)state.canvas.Item1, (double)state.canvas.Item2);
			(double camX, double camY, _, _, bool playerInDash, double velocityY, double playerPushY, (bool hasDashAbility, int stateTimer, _)) = SceneBackgroundActions.GetRunnerState();
			// The camera delta is measured against the position stored on the previous call.
			double deltaX = camX - state.prevCamX;
			double deltaY = camY - state.prevCamY;
			state.prevCamX = camX;
			state.prevCamY = camY;
			if (hasDashAbility)
			{
				state.hadDashAbility = true;
			}
			// The player counts as settled when the state timer has run out, there is no dash, and
			// vertical push and velocity are both under 0.01 in magnitude.
			bool settled = stateTimer <= 0 && !playerInDash && (StepBack.Helpers.JS.abs(playerPushY) < 0.01 && StepBack.Helpers.JS.abs(velocityY) < 0.01);
			bool dashStarted = playerInDash && !state.prevPlayerInDash;
			if (dashStarted)
			{
				// This uses the previous frame's vertical values, so the ground check reflects the
				// moment before the dash began.
				bool wasOnGround = StepBack.Helpers.JS.abs(state.prevPlayerPushY) < 0.01 && StepBack.Helpers.JS.abs(state.prevPlayerVelocityY) < 0.01;
				state.dashStartedInAir = !wasOnGround;
				state.hasPerformedDash = true;
			}
			state.prevPlayerInDash = playerInDash;
			state.prevPlayerVelocityY = velocityY;
			state.prevPlayerPushY = playerPushY;
			if (settled)
			{
				// Once settled, an air-started dash or no dash clears both flags, while a
				// ground-started dash stays recorded.
				if (state.dashStartedInAir || !state.hasPerformedDash)
				{
					state.hasPerformedDash = false;
					state.dashStartedInAir = false;
				}
			}
			int layerIndex = 0;
			while (layerIndex < state.layers.length)
			{
				dynamic layer = state.layers[layerIndex];
				if (layer.enabled)
				{
					dynamic parallaxFactor = layer.parallaxFactor;
					// A brightness fraction is scaled to a byte, so 0.5 gives 127.
					byte brightness = (byte)(255 * layer.brightness);
					SceneBackgroundActions.SpatialGrid spatialGrid = state.spatialGrids[layerIndex];
					// With a factor of 0.5, a camera moving 10 right shifts particles 5 left.
					double shiftX = -deltaX * parallaxFactor;
					double shiftY = -deltaY * parallaxFactor;
					// The snapshot stays fixed while layer.particles is spliced, and walking it
					// backwards keeps earlier indices aligned.
					List<SceneBackgroundActions.CameraParticle> particles = new List<SceneBackgroundActions.CameraParticle>();
					foreach (dynamic item in (IEnumerable)layer.particles)
					{
						particles.Add((SceneBackgroundActions.CameraParticle)item);
					}
					int particleIndex = particles.Count - 1;
					while (particleIndex >= 0)
					{
						SceneBackgroundActions.CameraParticle particle = particles[particleIndex];
						// Each particle is removed under its old position before moving, so its
						// grid cell matches its new one.
						spatialGrid.Remove(particle, particle.offsetX, particle.offsetY);
						particle.offsetX += shiftX + particle.driftX;
						particle.offsetY += shiftY + particle.driftY;
						particle.age++;
						bool outOfRange = particle.offsetX < -100.0 || particle.offsetX > state.cw + 100.0 || particle.offsetY < -100.0 || particle.offsetY > state.ch + 100.0;
						if (outOfRange)
						{
							layer.particles.splice(particleIndex, 1);
						}
						else
						{
							spatialGrid.Add(particle, particle.offsetX, particle.offsetY);
							// Particles whose square cannot reach the canvas are skipped, and the
							// per-pixel test clips partial overlaps.
							if (particle.offsetX >= -layer.size
								&& particle.offsetX < state.canvas.Item1 + layer.size
								&& particle.offsetY >= -layer.size
								&& particle.offsetY < state.canvas.Item2 + layer.size)
							{
								for (int row = 0; row < layer.size; row++)
								{
									for (int column = 0; column < layer.size; column++)
									{
										int pixelX = (int)(particle.offsetX + column);
										int pixelY = (int)(particle.offsetY + row);
										if (pixelX >= 0 && pixelX < state.canvas.Item1 && pixelY >= 0 && pixelY < state.canvas.Item2)
										{
											state.ctx.RAW_pixel(pixelX, pixelY, brightness);
										}
									}
								}
							}
						}
						particleIndex--;
					}
					// The area includes the margin, so cw 800 and ch 600 give 1000 × 800 = 800000,
					// and a density of 0.0001 gives a target of 80.
					double area = ((double)state.cw + 200.0) * ((double)state.ch + 200.0);
					int targetCount = (int)(area * layer.baseDensity);
					int missing = targetCount - Convert.ToInt32(layer.particles.length);
					if (missing > 0)
					{
						int attempts = 0;
						// Attempts are capped at twice the shortfall, so a crowded grid may leave
						// a frame under target.
						int maxAttempts = missing * 2;
						int placed = 0;
						while (placed < missing && attempts < maxAttempts)
						{
							attempts++;
							double spawnX;
							double spawnY;
							// Edges are chosen evenly, and a delta of zero spawns on the left or
							// top edge.
							if (StepBack.Helpers.JS.random() < 0.5)
							{
								if (deltaX > 0.0)
								{
									// Spawning at 80 pixels outside the view stays inside the
									// 100-pixel cull margin.
									spawnX = (double)state.cw + 80.0;
								}
								else
								{
									spawnX = -80.0;
								}
								spawnY = StepBack.Helpers.JS.random() * ((double)state.ch + 200.0) - 100.0;
							}
							else
							{
								if (deltaY > 0.0)
								{
									spawnY = (double)state.ch + 80.0;
								}
								else
								{
									spawnY = -80.0;
								}
								spawnX = StepBack.Helpers.JS.random() * ((double)state.cw + 200.0) - 100.0;
							}
							// A rejected spot still uses up an attempt.
							if (spatialGrid.CanPlace(spawnX, spawnY))
							{
								SceneBackgroundActions.CameraParticle newParticle = new SceneBackgroundActions.CameraParticle
								{
									offsetX = spawnX,
									offsetY = spawnY,
									layerIndex = layerIndex,
									age = 0,
									driftX = (StepBack.Helpers.JS.random() - 0.5) * 0.05,
									driftY = (StepBack.Helpers.JS.random() - 0.5) * 0.05
								};
								layer.particles.push(newParticle);
								spatialGrid.Add(newParticle, spawnX, spawnY);
								placed++;
							}
						}
					}
				}
				layerIndex++;
			}
		}

		/// <summary>
		/// State that the helpers of this piece share by ref.
		/// </summary>
		internal class ParallaxDepthState
		{
			public StepBack.Helpers.Canvas ctx;
			/// <summary>
			/// The canvas size is used for clearing and drawing, while cw and ch bound culling and
			/// spawning.
			/// </summary>
			public (int, int) canvas;
			public dynamic prevCamX;
			public dynamic prevCamY;
			public dynamic hadDashAbility;
			public dynamic prevPlayerInDash;
			public dynamic prevPlayerPushY;
			public dynamic prevPlayerVelocityY;
			public dynamic dashStartedInAir;
			public dynamic hasPerformedDash;
			public StepBack.Helpers.JsArray<dynamic> layers;
			/// <summary>
			/// Entries are indexed in parallel with layers.
			/// </summary>
			public dynamic spatialGrids;
			public dynamic cw;
			public dynamic ch;
		}
	}
}
