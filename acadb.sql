-- Schema of the local database acadb.db. The code reads the columns by position, in the order
-- of its insert statements; a duplicate name sends a save to its overwrite.
CREATE TABLE IF NOT EXISTS LZXC(dxd_id TEXT, dxd_dh TEXT UNIQUE, dxd_ix TEXT, dxd_iy TEXT, dxd_wx1 TEXT, dxd_wx2 TEXT, dxd_bh TEXT, dxd_mj TEXT, dxd_mjj TEXT, dxd_tx TEXT, dxd_sm TEXT, dxd_wmf TEXT, dxd_cad TEXT);
CREATE TABLE IF NOT EXISTS HLXC(dxd_id TEXT, dxd_dh TEXT UNIQUE, dxd_ix TEXT, dxd_iy TEXT, dxd_wx1 TEXT, dxd_wx2 TEXT, dxd_wy1 TEXT, dxd_wy2 TEXT, dxd_bh TEXT, dxd_mj TEXT, dxd_sx TEXT, dxd_sy TEXT, dxd_tx TEXT, dxd_ty TEXT, dxd_sm TEXT, dxd_wmf TEXT, dxd_cad TEXT);
CREATE TABLE IF NOT EXISTS DQCS(dxd_city TEXT UNIQUE, dxd_50wk TEXT, dxd_100wk TEXT, dxd_kz TEXT, dxd_dz TEXT, dxd_amax TEXT, dxd_wc TEXT, dxd_50sk TEXT, dxd_100sk TEXT, dxd_sm TEXT);
