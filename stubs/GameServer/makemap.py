#!/usr/bin/env python3
# Stand-in for the world map file of the world the game server stand-in serves (map type 0, uk.wmpData): writes Resources/uk.wmpData.bytes.
# Usage: stubs/GameServer/makemap.py [Resources folder]
#
# The client (WorldMap.loadData) reads: a count of strings (skipped), a count of Int32s, then the
# Int32s: map sizes, points, countries, provinces, counties, villages, parishes, seas, islands.
# This map is a plain grid: one country, one province, three counties side by side (the starting
# counties 0, 1 and 2 of maps.txt), 57 x 56 parishes of 33 villages each, no seas, no islands.
# It is as big as the client's fixed UK corrections need (village 105064, parish 3152 with a
# 13-point border).
import os
import struct
import sys

PARISH_COLS, PARISH_ROWS = 57, 56
PARISH_W, PARISH_H = 40, 50
VILLAGES_PER_PARISH = 33
COUNTIES = 3
BORDER_POINTS = 13
WIDTH, HEIGHT = PARISH_COLS * PARISH_W, PARISH_ROWS * PARISH_H
COUNTY_COLS = PARISH_COLS // COUNTIES


def triangles(x0, y0, x1, y1):
	# two triangles over the rectangle, coordinates scaled by 10000
	s = 10000
	return [x0 * s, y0 * s, x1 * s, y0 * s, x1 * s, y1 * s, x0 * s, y0 * s, x1 * s, y1 * s, x0 * s, y1 * s]


def area(parent, capital, rect, border, children):
	x0, y0, x1, y1 = rect
	out = [parent, capital, (x0 + x1) // 2, (y0 + y1) // 2, capital, len(border)] + border
	out += [len(children)] + children
	return out + [2] + triangles(x0, y0, x1, y1)


def parish_of(col, row):
	return row * PARISH_COLS + col


def main():
	here = os.path.dirname(os.path.abspath(__file__))
	folder = sys.argv[1] if len(sys.argv) > 1 else os.path.join(here, "..", "..", "Resources")
	county_of_col = lambda col: min(col // COUNTY_COLS, COUNTIES - 1)
	county_parishes = [[parish_of(c, r) for r in range(PARISH_ROWS) for c in range(PARISH_COLS) if county_of_col(c) == k] for k in range(COUNTIES)]
	first = lambda parish: parish * VILLAGES_PER_PARISH
	# capitals: parish = its first village, county = the last village of the county's first parish,
	# province and country = villages 31 and 30 of parish 0
	county_capital = [first(p[0]) + VILLAGES_PER_PARISH - 1 for p in county_parishes]
	province_capital, country_capital = first(0) + 31, first(0) + 30

	ints = [WIDTH, HEIGHT, WIDTH, HEIGHT]
	# points: the map's corners, then each county's corners
	points = [(0, 0), (WIDTH, 0), (WIDTH, HEIGHT), (0, HEIGHT)]
	for k in range(COUNTIES):
		x0, x1 = k * COUNTY_COLS * PARISH_W, (WIDTH if k == COUNTIES - 1 else (k + 1) * COUNTY_COLS * PARISH_W)
		points += [(x0, 0), (x1, 0), (x1, HEIGHT), (x0, HEIGHT)]
	ints.append(len(points))
	for x, y in points:
		ints += [x, y]
	whole = (0, 0, WIDTH, HEIGHT)
	ints += [1] + area(-1, country_capital, whole, [0, 1, 2, 3], [0])
	ints += [1] + area(0, province_capital, whole, [0, 1, 2, 3], list(range(COUNTIES)))
	ints.append(COUNTIES)
	for k in range(COUNTIES):
		x0, y0 = points[4 + 4 * k]
		x1, y1 = points[6 + 4 * k]
		ints += area(0, county_capital[k], (x0, y0, x1, y1), [4 + 4 * k + i for i in range(4)], county_parishes[k])

	parishes = PARISH_COLS * PARISH_ROWS
	ints.append(parishes * VILLAGES_PER_PARISH)
	for parish in range(parishes):
		col, row = parish % PARISH_COLS, parish // PARISH_COLS
		county = county_of_col(col)
		for i in range(VILLAGES_PER_PARISH):
			village = first(parish) + i
			flags = 1 if i == 0 else 0
			if village in county_capital:
				flags |= 8
			if village == province_capital:
				flags |= 16
			if village == country_capital:
				flags |= 32
			x = col * PARISH_W + 4 + (i % 6) * 6
			y = row * PARISH_H + 4 + (i // 6) * 8
			ints += [village, x, y, county, parish, flags, 0]

	ints.append(parishes)
	for parish in range(parishes):
		col, row = parish % PARISH_COLS, parish // PARISH_COLS
		x0, y0 = col * PARISH_W, row * PARISH_H
		x1, y1 = x0 + PARISH_W, y0 + PARISH_H
		ints += [county_of_col(col), first(parish), VILLAGES_PER_PARISH] + [first(parish) + i for i in range(VILLAGES_PER_PARISH)]
		ints += [2] + triangles(x0, y0, x1, y1)
		# the border runs clockwise from the top left corner: 4 points along each of the top and
		# bottom edges, 2 down each side
		border = [(x0 + i * 10, y0) for i in range(4)] + [(x1, y0 + i * 16) for i in range(3)]
		border += [(x1 - i * 10, y1) for i in range(4)] + [(x0, y1 - i * 25) for i in range(2)]
		ints.append(BORDER_POINTS)
		for x, y in border:
			ints += [x, y]

	ints += [0, 0]  # no seas, no islands
	with open(os.path.join(folder, "uk.wmpData.bytes"), "wb") as f:
		f.write(struct.pack("<ii", 0, len(ints)))
		f.write(struct.pack("<%di" % len(ints), *ints))


if __name__ == "__main__":
	main()
