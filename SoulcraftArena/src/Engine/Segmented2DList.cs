/*
 * Buckets positioned items into a grid of square segments, so that lookups near a point scan only
 * nearby segments. Built with fixed bounds, the grid exists at once. Built with only a block size,
 * Add buffers items and grows their bounding box until ProcessContentAndFixSegments sizes the grid
 * and places them. Segments are stored row by row at index x + y * width. A hash set answers
 * Contains for items added whether buffered or placed, while Count tracks only items placed in
 * segments.
 */
using System;
using System.Collections.Generic;
using Delta.Utilities.Datatypes;
using Delta.Utilities.Helpers;

namespace SoulcraftArena.Engine {
	public class Segmented2DList<T> where T : class, IPosition {
		/// <summary>
		/// Half a block is added to a coordinate before dividing, so segment borders sit half a
		/// block off MinPosition.
		/// </summary>
		private readonly float BlockSizeHalf;
		/// <summary>
		/// One list per cell, indexed x + y * width; null until InitializeSegments runs.
		/// </summary>
		private List<T>[] segments;
		private List<T> unprocessedList;
		private Vector positionOffset;
		private bool contentProcessed;
		private int segmentCount;
		private int width;
		private int height;
		private HashSet<T> allItems;
		
		public int Count {
			get;
			private set;
		}
		public float BlockSize {
			get;
			private set;
		}
		public Vector MinPosition {
			get;
			private set;
		}
		public Vector MaxPosition {
			get;
			private set;
		}
		/// <summary>
		/// Scratch buffers for the full-grid ForEach; the radius ForEach uses the second pair, so
		/// the two walks do not share buffers.
		/// </summary>
		private List<T> removeList = new List<T>();
		private List<T> readdList = new List<T>();
		private List<T> removeList2 = new List<T>();
		private List<T> readdList2 = new List<T>();

		public Segmented2DList(float blockSize) {
			BlockSize = blockSize;
			BlockSizeHalf = BlockSize / 2;
			contentProcessed = false;
			unprocessedList = new List<T>();
			allItems = new HashSet<T>();
		}

		public Segmented2DList(float blockSize, Vector minPosition, Vector maxPosition) {
			BlockSize = blockSize;
			BlockSizeHalf = BlockSize / 2;
			contentProcessed = true;
			MinPosition = minPosition;
			MaxPosition = maxPosition;
			InitializeSegments();
			allItems = new HashSet<T>();
		}

		/// <summary>
		/// Width and height are the bounds' extent divided by BlockSize, rounded up and at least 1:
		/// an extent of 25 with block size 10 gives 3 columns, and a zero extent still gives one
		/// segment.
		/// </summary>
		private void InitializeSegments() {
			positionOffset = -MinPosition;
			Vector size = MaxPosition - MinPosition;
			width = MathHelper.Max(1, MathHelper.Ceiling(size.X / BlockSize));
			height = MathHelper.Max(1, MathHelper.Ceiling(size.Y / BlockSize));
			segmentCount = width * height;
			segments = new List<T>[segmentCount];
			for (int i = 0; i < segmentCount; i++) {
				segments[i] = new List<T>();
			}
		}

		/// <summary>
		/// Builds the grid from the bounding box gathered by buffered Add calls, then adds the
		/// buffered items again; contentProcessed is set first so those Add calls place items
		/// instead of buffering them. Afterwards the buffer is null.
		/// </summary>
		public void ProcessContentAndFixSegments() {
			if (contentProcessed) {
				Log.Warning("Tried to process Segmented2DList nodes more than once. this is currently not supported.");
			}
			contentProcessed = true;
			InitializeSegments();
			foreach (T item in unprocessedList) {
				Add(item);
			}
			unprocessedList.Clear();
			unprocessedList = null;
		}

		public void Add(T item) {
			if (!allItems.Contains(item)) {
				allItems.Add(item);
			}
			Vector position = item.Position;
			if (!contentProcessed) {
				// The first buffered item resets both bounds to its own position, so the starting
				// bounds do not widen the box.
				if (unprocessedList.Count <= 0) {
					MinPosition = position;
					MaxPosition = position;
				}
				MinPosition = Vector.Min(position, MinPosition);
				MaxPosition = Vector.Max(position, MaxPosition);
				unprocessedList.Add(item);
			} else {
				int segmentX = GetSegmentX(position.X);
				int segmentY = GetSegmentY(position.Y);
				// Adding an item that is already present places it in a segment again and counts
				// it again, while allItems holds it once.
				segments[segmentX + segmentY * width].Add(item);
				Count++;
			}
		}
		
		public void Remove(T item) {
			if (allItems.Contains(item)) {
				allItems.Remove(item);
			}
			// The segment is found from the item's current position, so an item that moved to
			// another segment since it was placed stays in the grid, though it leaves allItems.
			Vector position = item.Position;
			int segmentX = GetSegmentX(position.X);
			int segmentY = GetSegmentY(position.Y);
			if (segments[segmentX + segmentY * width].Remove(item)) {
				Count--;
			}
		}
		
		public bool Contains(T item) {
			return allItems.Contains(item);
		}
		
		/// <summary>
		/// Example with MinPosition.X 0 and BlockSize 10: x 4 gives (4 + 5) / 10 = 0.9, segment 0;
		/// x 5 gives 1.0, segment 1. Positions outside the bounds clamp to the edge column.
		/// </summary>
		private int GetSegmentX(float x) {
			return MathHelper.Clamp((int)((x + positionOffset.X + BlockSizeHalf) / BlockSize), 0, width - 1);
		}

		private int GetSegmentY(float y) {
			return MathHelper.Clamp((int)((y + positionOffset.Y + BlockSizeHalf) / BlockSize), 0, height - 1);
		}

		public delegate bool ItemDelegate(T item);

		public bool ForEach(ItemDelegate itemDelegate) {
			return ForEach(itemDelegate, false);
		}

		/// <summary>
		/// Walks segments row by row and returns false as soon as the delegate does; a delegate
		/// exception is logged and the walk goes on. With updateItemSegment, items whose position
		/// now maps elsewhere are taken out of a segment after it is walked and added again only
		/// after the whole grid, so a moved item is not visited twice in one pass.
		/// </summary>
		public bool ForEach(ItemDelegate itemDelegate, bool updateItemSegment) {
			for (int y = 0; y < height; y++) {
				for (int x = 0; x < width; x++) {
					List<T> currentSegment = segments[x + y * width];
					for (int i = 0; i < currentSegment.Count; i++) {
						T item = currentSegment[i];
						try {
							if (!itemDelegate(item)) {
								return false;
							}
						} catch (Exception ex) {
							Log.Info("Entity.Tick failed: " + ex);
						}
						if (updateItemSegment && (GetSegmentX(item.Position.X) != x || GetSegmentY(item.Position.Y) != y)) {
							removeList.Add(item);
							readdList.Add(item);
						}
					}
					if (updateItemSegment) {
						for (int i = 0; i < removeList.Count; i++) {
							T item = removeList[i];
							if (currentSegment.Remove(item)) {
								Count--;
							}
						}
						removeList.Clear();
					}
				}
			}
			if (updateItemSegment) {
				for (int i = 0; i < readdList.Count; i++) {
					T item = readdList[i];
					Add(item);
				}
				readdList.Clear();
			}
			return true;
		}

		public bool ForEach(ItemDelegate itemDelegate, Vector position, float radius) {
			return ForEach(itemDelegate, position, radius, false);
		}

		/// <summary>
		/// Scans only segments overlapping the square of side 2 * radius around position and calls
		/// the delegate for items within radius, compared as squared distances. Segment updates
		/// apply to every scanned item, including those outside the radius. Unlike the full
		/// ForEach, delegate exceptions are not caught here.
		/// </summary>
		public bool ForEach(ItemDelegate itemDelegate, Vector position, float radius, bool updateItemSegment) {
			float radiusSquared = radius * radius;
			int xStart = MathHelper.Max(0, GetSegmentX(position.X - radius));
			int yStart = MathHelper.Max(0, GetSegmentY(position.Y - radius));
			int xEnd = MathHelper.Min(width - 1, GetSegmentX(position.X + radius));
			int yEnd = MathHelper.Min(height - 1, GetSegmentY(position.Y + radius));
			for (int y = yStart; y <= yEnd; y++) {
				for (int x = xStart; x <= xEnd; x++) {
					List<T> currentSegment = segments[x + y * width];
					for (int i = 0; i < currentSegment.Count; i++) {
						T item = currentSegment[i];
						if (Point.DistanceSquared(item.Position.ToPoint(), position.ToPoint()) <= radiusSquared && !itemDelegate(item)) {
							return false;
						}
						if (updateItemSegment && (GetSegmentX(item.Position.X) != x || GetSegmentY(item.Position.Y) != y)) {
							removeList2.Add(item);
							readdList2.Add(item);
						}
					}
					if (updateItemSegment) {
						for (int i = 0; i < removeList2.Count; i++) {
							T item = removeList2[i];
							if (currentSegment.Remove(item)) {
								Count--;
							}
						}
						removeList2.Clear();
					}
				}
			}
			if (updateItemSegment) {
				for (int i = 0; i < readdList2.Count; i++) {
					T item = readdList2[i];
					Add(item);
				}
				readdList2.Clear();
			}
			return true;
		}
		
		public T FindNearest(Vector position) {
			return FindNearest(position, float.PositiveInfinity);
		}
		
		/// <summary>
		/// Searches the position's own segment first, returning at once on an item at exactly that
		/// position, then the surrounding 3x3 block; only if both find nothing does it scan every
		/// segment. A shortest distance of -1 means nothing found yet. Returns null if no item lies
		/// within maxDistance.
		/// </summary>
		public T FindNearest(Vector position, float maxDistance) {
			float shortestDistanceSquared = -1;
			float distanceSquared;
			float maxDistanceSquared = maxDistance * maxDistance;
			T nearestItem = null;
			int segmentX = GetSegmentX(position.X);
			int segmentY = GetSegmentY(position.Y);
			List<T> currentSegment = segments[segmentX + segmentY * width];
			foreach (T item in currentSegment) {
				distanceSquared = Vector.DistanceSquared(position, item.Position);
				if ((shortestDistanceSquared < 0 || distanceSquared < shortestDistanceSquared) &&
				    distanceSquared <= maxDistanceSquared) {
					nearestItem = item;
					shortestDistanceSquared = Vector.DistanceSquared(position, item.Position);
					if (item.Position == position) {
						return nearestItem;
					}
				}
			}
			
			int minXIndex = MathHelper.Max(0, segmentX - 1);
			int minYIndex = MathHelper.Max(0, segmentY - 1);
			int maxXIndex = MathHelper.Min(width - 1, segmentX + 1);
			int maxYIndex = MathHelper.Min(height - 1, segmentY + 1);
			for (int y = minYIndex; y <= maxYIndex; y++) {
				for (int x = minXIndex; x <= maxXIndex; x++) {
					if (x != segmentX || y != segmentY) {
						foreach (T item in segments[x + y * width]) {
							distanceSquared = Vector.DistanceSquared(position, item.Position);
							if ((shortestDistanceSquared < 0 || distanceSquared < shortestDistanceSquared) &&
							    distanceSquared <= maxDistanceSquared) {
								nearestItem = item;
								shortestDistanceSquared = Vector.DistanceSquared(position, item.Position);
							}
						}
					}
				}
			}
			
			if (nearestItem != null) {
				return nearestItem;
			}
			
			for (int i = 0; i < segmentCount; i++) {
				foreach (T item in segments[i]) {
					distanceSquared = Vector.DistanceSquared(position, item.Position);
					if ((shortestDistanceSquared < 0 || distanceSquared < shortestDistanceSquared) &&
					    distanceSquared <= maxDistanceSquared) {
						nearestItem = item;
						shortestDistanceSquared = Vector.DistanceSquared(position, item.Position);
					}
				}
			}
			
			return nearestItem;
		}
	}
}
